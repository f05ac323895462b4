/*
 * Describes a stored session record by its identifier and its creation date.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Patient
{
	using System;

	public interface IDbSession
	{
		int Id { get; set; }

		DateTime CreationDate { get; set; }
	}
}
