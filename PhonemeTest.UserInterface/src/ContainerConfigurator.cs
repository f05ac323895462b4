/*
 * Registers the user interface's services with the dependency container in a single Configure
 * call. Region adapter mappings and a shared region manager come first, then workflow controllers,
 * foundation, reporting, view and window services. A recurring pattern registers a concrete
 * controller class as a singleton and then maps several narrow workflow interfaces onto that
 * class, so each consumer asks for just one interface. The host flag decides which of two shell
 * factories is registered.
 */
using System.Configuration;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Norlebex.Core.Presentation.Composite;
using Norlebex.PhonemeTest.ApplicationServices.General.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Patient.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Reporting;
using Norlebex.PhonemeTest.ApplicationServices.Session.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
using Norlebex.PhonemeTest.ApplicationServices.Views;
using Norlebex.PhonemeTest.UserInterface.Foundation;
using Norlebex.PhonemeTest.UserInterface.General.Workflows;
using Norlebex.PhonemeTest.UserInterface.Infrastructure;
using Norlebex.PhonemeTest.UserInterface.PatientManagement.Workflows;
using Norlebex.PhonemeTest.UserInterface.Reporting;
using Norlebex.PhonemeTest.UserInterface.Session;
using Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows;
using Norlebex.PhonemeTest.UserInterface.Window;

namespace Norlebex.PhonemeTest.UserInterface
{
    /// <summary>
    /// Registers the user interface services and workflow controllers in the container.
    /// </summary>
    public class ContainerConfigurator : ConfigurationSection, IContainerConfigurator
    {
        /// <summary>
        /// Configures the specified container.
        /// </summary>
        /// <param name="isRunningInNoah">if set to <c>true</c> the application is hosted in Noah.</param>
        /// <param name="container">The container.</param>
        public void Configure(bool isRunningInNoah, IContainerRegistration container)
        {
            // Regions
            var mappings = new RegionAdapterMappings();
            // Each entry pairs a control base type with the adapter used for regions hosted in
            // controls of that kind; Selector derives from ItemsControl, so it gets its own entry
            // alongside the more general one.
            mappings.RegisterMapping(typeof(Selector), new SelectorRegionAdapter());
            mappings.RegisterMapping(typeof(ItemsControl), new ItemsControlRegionAdapter());
            mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter());
            // The mappings go to the region manager's constructor, so every adapter must be
            // registered above before this instance is built and registered as the one
            // IRegionManager.
            container.RegisterSingletonInstance<IRegionManager>(new RegionManager(mappings));

            // Session
            container.RegisterSingleton<SessionWorkflowsController>();
            // Five session workflow interfaces all map to SessionWorkflowsController, whose class
            // is registered as a singleton on the line above.
            container.RegisterType<ICreateSessionWorkflowController, SessionWorkflowsController>();
            container.RegisterType<IDeleteSessionWorkflowController, SessionWorkflowsController>();
            container.RegisterType<ISaveSessionWorkflowController, SessionWorkflowsController>();
            container.RegisterType<ILoadSessionWorkflowController, SessionWorkflowsController>();
            container.RegisterType<IExportSessionWorkflowController, SessionWorkflowsController>();

            // Patient management
            container.RegisterSingleton<PatientManagementWorkflowsController>();
            // Same pattern as the session workflows: the patient workflows map to one singleton
            // controller.
            container.RegisterType<IDeletePatientWorkflowController, PatientManagementWorkflowsController>();
            container.RegisterType<IExportPatientWorkflowController, PatientManagementWorkflowsController>();
            container.RegisterType<IImportPatientWorkflowController, PatientManagementWorkflowsController>();
            container.RegisterType<IAddPatientWorkflowController, PatientManagementWorkflowsController>();
            container.RegisterType<IEditPatientWorkflowController, PatientManagementWorkflowsController>();

            // Test execution
            container.RegisterSingleton<ConfigurationWorkflowsController>();
            // Editing and loading configurations both map onto ConfigurationWorkflowsController,
            // registered as a singleton just above.
            container.RegisterType<IEditConfigurationWorkflowController, ConfigurationWorkflowsController>();
            container.RegisterType<ILoadConfigurationWorkflowController, ConfigurationWorkflowsController>();
            container.RegisterSingleton<TestController>();
            // ITestController and ITestControllerManagement both map to TestController, following
            // the same singleton-class pattern.
            container.RegisterType<ITestController, TestController>();
            container.RegisterType<ITestControllerManagement, TestController>();
            // SessionController is mapped by type only, with no singleton registration of its
            // class, unlike the controllers above.
            container.RegisterType<ISessionController, SessionController>();

            // Foundation
            container.RegisterSingleton<IApplicationCreation, ApplicationCreationController>();
            // Exactly one shell factory is registered: NoahShellFactory when isRunningInNoah is
            // true, StandaloneShellFactory otherwise.
            if (isRunningInNoah)
                container.RegisterSingleton<IShellFactory, NoahShellFactory>();
            else
                container.RegisterSingleton<IShellFactory, StandaloneShellFactory>();

            // Reporting
            container.RegisterSingleton<IReportTemplateFactory, ReportTemplateFactory>();

            // Views and general workflows
            container.RegisterSingleton<ViewsController>();
            // ViewsController serves both IViewsController and
            // IInitializeApplicationWorkflowController, and its class is registered as a singleton
            // just above.
            container.RegisterType<IViewsController, ViewsController>();
            container.RegisterType<IInitializeApplicationWorkflowController, ViewsController>();
            // The exit, exception handling and message display controllers are mapped by type
            // only, with no singleton registration of their classes.
            container.RegisterType<IApplicationExitWorkflowController, ApplicationExitWorkflowController>();
            container.RegisterType<IExceptionHandlingWorkflowController, ExceptionHandlingWorkflowController>();
            container.RegisterType<IMessageDisplayWorkflowController, MessageDisplayWorkflowController>();

            // Window
            container.RegisterSingleton<IWindowService, WindowService>();
            // Window and second screen services are registered as singletons directly against
            // their interfaces.
            container.RegisterSingleton<ISecondScreenInfoService, SecondScreenInfoService>();
        }
    }
}
