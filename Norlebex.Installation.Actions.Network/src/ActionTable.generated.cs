/*
 * Exposes the two port custom actions as installer entry points and builds the localization
 * resources they share. Each entry point passes the installer session and one shared resource
 * manager to ExecuteAction, typed by the action class to run. The resource manager is built once,
 * on first use, from a table that maps culture codes to resource sets.
 */
namespace Norlebex.Installation.Actions.Network
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using Norlebex.Installation.Actions.Common;
    using Norlebex.Installation.Actions.Common.Localization;

	using Norlebex.Installation.Actions.Network.Http;

    using Microsoft.Deployment.WindowsInstaller;

    public sealed class ActionTable : ActionTableBase
    {
        /// <summary>
        /// Lazy&lt;T&gt; calls CreateResourceManager on the first read of Value, so later calls
        /// from either entry point reuse the same instance.
        /// </summary>
        private static readonly Lazy<IResourceManager> ResourceManager = new Lazy<IResourceManager>(CreateResourceManager);

        [CustomAction]
        public static ActionResult OpenPortForEveryone(Session realSession)
        {
            return ExecuteAction<OpenPortForEveryone>(ResourceManager.Value, realSession);
        }

        [CustomAction]
        public static ActionResult ClosePortForEveryone(Session realSession)
        {
            return ExecuteAction<ClosePortForEveryone>(ResourceManager.Value, realSession);
        }

        internal static LocalizationResourceManager CreateResourceManager()
        {
            // Each two-letter culture code maps to the set built by its matching factory below.
            var cultureResourceMapping = new Dictionary<string, ResourceSet>
            {
                { "de", CreateResourceSetDE() },
                { "es", CreateResourceSetES() },
                { "fr", CreateResourceSetFR() },
                { "nl", CreateResourceSetNL() },
            };

            return new LocalizationResourceManager(cultureResourceMapping);
        }

        private static ResourceSet CreateResourceSetNL()
        {
            return new LocalizationResourceSet();
        }

        private static ResourceSet CreateResourceSetFR()
        {
            return new LocalizationResourceSet();
        }

        private static ResourceSet CreateResourceSetES()
        {
            return new LocalizationResourceSet();
        }

        private static ResourceSet CreateResourceSetDE()
        {
            return new LocalizationResourceSet();
        }
    }
}
