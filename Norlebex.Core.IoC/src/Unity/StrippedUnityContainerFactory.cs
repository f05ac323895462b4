using Microsoft.Practices.Unity;
using Norlebex.Core.IoC.Unity.Internal;

namespace Norlebex.Core.IoC.Unity
{
    /// <summary>
    /// Factory for creating an stripped Unity container. Stripped version has most container
    /// behaviors removed and only constructory injection enabled.
    /// </summary>
    public static class StrippedUnityContainerFactory
    {
        /// <summary>
        /// Creates a new, very stripped version of the Unity container that only has constructor 
        /// injection and everything else removed.
        /// </summary>
        /// <returns>New instance of UnityContainer with only constructor injection.</returns>
        internal static UnityContainer CreateStrippedUnityContainer()
        {
            // The skeleton has no build plan strategies, so without the next steps the container
            // could not construct anything.
            var container = DefaultStrategiesEnablingExtension.CreateUnityContainerSkeleton();
            var strippedDefaults = new DefaultStrategiesEnablingExtension();
            
            // The extension is added before the Enable calls, which require its Context.
            container.AddExtension(strippedDefaults);
            strippedDefaults.EnableConstructorInjection();
            // With constructor injection and Func<T> enabled, property and method injection stay
            // off.
            strippedDefaults.EnableDeferredResolvingUsingFunc();

            return container;
        }
    }
}
