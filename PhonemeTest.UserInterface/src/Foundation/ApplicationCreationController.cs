/*
 * Creates the WPF application object, choosing its shutdown mode from the environment.
 */
using System.Windows;
using Norlebex.Core;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;

namespace Norlebex.PhonemeTest.UserInterface.Foundation
{
    internal class ApplicationCreationController
        : IApplicationCreation
    {
        public ApplicationCreationController(IEnvironment environment)
        {
            _environment = Guard.ArgumentNotNull( environment, "environment");
        }

        public Application CreateApplication()
        {
            // When IsRunningInNoah is true the application stays alive until Shutdown is called
            // explicitly; otherwise closing the main window ends it.
            var application = new App()
            {
                ShutdownMode = _environment.IsRunningInNoah ? ShutdownMode.OnExplicitShutdown : ShutdownMode.OnMainWindowClose
            };

            return application;
        }

        private readonly IEnvironment _environment;
    }
}
