/*
 * Picks the data template by the item's type, using a patient template or a session template.
 */
using System.Windows;
using System.Windows.Controls;
using Norlebex.PhonemeTest.Domain.Session;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Internal
{
    public class PatientSessionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PatientTemplate { get; set; }
        public DataTemplate SessionTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is IPatient)
            {
                return PatientTemplate;
            }

            if (item is ISessionEnvelope)
            {
                return SessionTemplate;
            }

            // Items that are neither patients nor sessions fall back to the default selection.
            return base.SelectTemplate(item, container);
        }
    }
}
