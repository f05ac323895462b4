/*
 * Code-behind for the distinction workflow's second-screen view, which embeds a browser pointed at
 * a local web page. Construction loads the XAML and gives the browser this control as
 * CleanupElement. Initialize sets the wizard as DataContext. If the browser element is present, it
 * assigns an address immediately and schedules a second assignment about 500 ms later that targets
 * localhost on the wizard's SecondScreenTabletPortNumber.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Norlebex.PhonemeTest.ApplicationServices.TestExecution.Workflows.Distinction.Wizard;
using Norlebex.PhonemeTest.Library.Presentation.Workflows.Wizards;

#endregion

namespace Norlebex.PhonemeTest.UserInterface.TestExecution.Workflows.Distinction
{
    /// <summary>
    /// Interaction logic for DistinctionSecondScreenView.xaml.
    /// </summary>
    public partial class DistinctionSecondScreenView : UserControl, IInitialize<IDistinctionWizard>
    {
        public DistinctionSecondScreenView()
        {
            InitializeComponent();

            WebBrowser.CleanupElement = this;
        }

        #region -- Methods

        public void Initialize(IDistinctionWizard wizard)
        {
            DataContext = wizard;

            if (WebBrowser != null)
            {
                // first bring the website in a blank screen
                WebBrowser.Address = string.Format(CultureInfo.InvariantCulture, "");

                // wait for a brief moment and then redirect browser to second-screen
                Task.Run(() =>
                    {
                        Thread.Sleep(TimeSpan.FromMilliseconds(500));

                        // needed to do this on UI thread
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                            new Action(() =>
                                {
                                    WebBrowser.Address = string.Format(CultureInfo.InvariantCulture, "http://localhost:{0}/", wizard.SecondScreenTabletPortNumber);
                                }));
                    });
            }
        }

        private void WebBrowserOnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        #endregion
    }
}
