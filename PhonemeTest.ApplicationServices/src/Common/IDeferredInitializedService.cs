/*
 * Extends IInitializable with a separate object that reports the deferred initialization state.
 */
namespace Norlebex.PhonemeTest.ApplicationServices.Common
{
	public interface IDeferredInitializedService : IInitializable
	{
		IDeferredInitializationInfo DeferredInitializationInfo { get; }
	}
}
