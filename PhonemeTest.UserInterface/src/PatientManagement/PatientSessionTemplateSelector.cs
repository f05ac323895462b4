using System.Windows;
using System.Windows.Controls;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement
{
    /// <summary>
    /// The template selector
    /// </summary>
    public class PatientSessionTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Sets or gets the template for a patient
        /// </summary>
        public DataTemplate PatientTemplate { get; set; }

        /// <summary>
        /// Sets or gets the template for a session
        /// </summary>
        public DataTemplate SessionTemplate { get; set; }

        /// <summary>
        /// Selects the template.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Patient is tested first, so an item implementing both interfaces gets the patient
            // template.
            if (item is IPatient)
            {
                return PatientTemplate;
            }
            if (item is ISession)
            {
                return SessionTemplate;
            }
            // Anything else falls back to the default selection.
            return base.SelectTemplate(item, container);
        }
    }
}
