/*
 * Defines the controller that switches the main view and shows or hides overlays above it. Views
 * are chosen by ViewType. Overlays are chosen by OverlayType, by an arbitrary view object, or by a
 * type with a data context. Wizards are handed over together with the view that shows them.
 * Activity flags and CurrentViewChanged let other parts follow which area is active.
 */
using System;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Session;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

namespace Norlebex.PhonemeTest.ApplicationServices.Views
{
    public interface IViewsController
    {
                                        void ShowView(ViewType view);

                /// <summary>
                /// The constraint ties TWizard to the IWizard&lt;TWizard&gt; passed in, so only
                /// self-typed wizards such as IRecognitionWizard fit.
                /// </summary>
                void ShowView<TWizard>(ViewType viewType, IWizard<TWizard> wizard)
                        where TWizard : IWizard<TWizard>;

                        void ShowTestOverview(ISessionWizard wizard);

                        void ShowOverlay(OverlayType type);

                        void ShowOverlay(object view);

                        void ShowTestResultsOverlay(OverlayType type, ViewType relevantTestForResults);

                        void HideOverlay();

                void HideCalibrationOverlay();

                event EventHandler CurrentViewChanged;

                        bool IsSessionManagementActive { get; }

                        bool IsCalibratedSoundActive { get; set; }

                        bool IsRunningSessionActive { get; set; }

                        bool IsTestResultsActive { get; set; }

                        bool TabClientWasSelected { get; set; }

                        bool TabResultsWasSelected { get; set; }

                        bool IsInitialInstructionActive { get; set; }

                        bool IsPrintResultsActive { get; set; }

                        ViewType RelevantTestForResults { get; }

                        bool KioskMode { get; }

                        bool IsOverlayVisible { get; }

                        void ShowOverlay(OverlayType type, object dataContext);

                        void UpdateIsSecondScreenShown(bool isSecondScreenShown);
    }
}
