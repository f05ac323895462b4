/*
 * Describes a stored patient record: its identifier, personal data and creation date, plus a
 * read-only link to its last session.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
	using System;

	using Norlebex.PhonemeTest.Domain.Session;

	public interface IDbPatient
	{
		int Id { get; set; }

		IPersonalData PersonalData { get; set; }

		IDbSession LastSession { get; }

		DateTime CreationDate { get; set; }
	}
}
