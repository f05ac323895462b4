/*
 * Exposes the fitting groups and the audiogram groups as two collection views that views can bind
 * to.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Fitting
{
	using Norlebex.Core.Presentation.Collections;
	using Norlebex.PhonemeTest.Domain.Audiogram;
	using Norlebex.PhonemeTest.Domain.Fitting;

	public interface IFittingManagementService
	{
		ICollectionView<IFittingGroup> FittingGroups { get; }

		ICollectionView<IAudiogramGroup> AudiogramGroups { get; }
	}
}
