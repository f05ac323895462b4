/*
 * Creates the library's container by building a stripped Unity container through its factory and
 * wrapping it in the Unity-based adapter.
 */
using Norlebex.Core.IoC.Unity;

namespace Norlebex.Core.IoC
{
	public static class DependencyInjectionContainerFactory
	{
		public static IDependencyInjectionContainer CreateDependencyInjectionContainer()
		{
			var container = StrippedUnityContainerFactory.CreateStrippedUnityContainer();
			return new UnityBasedDependencyInjectionContainer(container);
		}
	}
}
