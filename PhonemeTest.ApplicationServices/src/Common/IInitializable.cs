/*
 * Exposes an initialized flag and an Initialized event for observers of that state.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
	using System;

	public interface IInitializable
	{
		event EventHandler Initialized;

		bool IsInitialized
		{
			get;
		}
	}
}
