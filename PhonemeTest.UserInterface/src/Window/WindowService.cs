/*
 * Creates the application's dialog and workflow windows, each given the translation manager's
 * current language and provider. Dialog windows are owned by the hosting environment's native
 * owner handle when one is set. Workflow windows are owned by the application's main window, size
 * to their content, can't be resized, stay out of the taskbar and load their resources from a XAML
 * dictionary.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Norlebex.Core;
using Norlebex.Core.Presentation.Localization;
using Norlebex.PhonemeTest.ApplicationServices.General;
using Norlebex.PhonemeTest.UserInterface.Window.Internal;

namespace Norlebex.PhonemeTest.UserInterface.Window
{
    public class WindowService : IWindowService
    {
        private readonly ITranslationManager _translationManager;
        private readonly IHostingEnvironment _hostingEnvironment;

        public WindowService(ITranslationManager translationManager, IHostingEnvironment hostingEnvironment)
        {
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
            _hostingEnvironment = Guard.ArgumentNotNull(hostingEnvironment, "hostingEnvironment");
        }

        public IDialogWindow CreateDialogWindow()
        {
            var dialog = new DialogWindow();
            var owner = _hostingEnvironment.Owner;
            if (owner != IntPtr.Zero)
            {
                // Setting Owner on the interop helper attaches the native owner to the dialog; the
                // helper itself isn't kept.
                var windowInteropHelper = new WindowInteropHelper(dialog) { Owner = owner };
            }
            TranslationContext.SetLanguage(dialog, _translationManager.Language);
            TranslationContext.SetTranslationProvider(dialog, _translationManager);
            return dialog;
        }

        /// <summary>
        /// Relative pack URI to the workflow window's resource dictionary in this assembly.
        /// </summary>
        private static readonly Uri WorkflowWindowResources = new Uri(
            "PhonemeTest.UserInterface;component/Window/VisualResources/WorkflowWindow.xaml",
            UriKind.Relative);

        public IDialogWindow CreateWorkflowWindow()
        {
            var workflowWindow = new WorkflowWindow
                                     {
                                         SizeToContent = SizeToContent.WidthAndHeight,
                                         ResizeMode = ResizeMode.NoResize,
                                         ShowInTaskbar = false,
                                         Resources = new ResourceDictionary { Source = WorkflowWindowResources },

                                         Owner = Application.Current.MainWindow
                                     };

            // The language is taken from its current value only; nothing here subscribes to later
            // language changes.
            TranslationContext.SetLanguage(workflowWindow, _translationManager.Language);
            TranslationContext.SetTranslationProvider(workflowWindow, _translationManager);

            return workflowWindow;
        }
    }
}
