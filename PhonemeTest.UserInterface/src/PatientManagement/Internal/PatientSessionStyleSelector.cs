/*
 * Picks the row style by tree depth: patient style for root nodes and session style for everything
 * deeper.
 */
using System.Windows;
using System.Windows.Controls;
using Norlebex.PhonemeTest.UserInterface.Controls;

namespace Norlebex.PhonemeTest.UserInterface.PatientManagement.Internal
{
    public class PatientSessionStyleSelector : StyleSelector
    {
        public Style PatientStyle { get; set; }
        public Style SessionStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // The item must be a TreeNode, or the cast throws.
            var node = (TreeNode)item;

            // Root node => Patient
            if(node.Level == 0)
            {
                return PatientStyle;
            }

            // Sub node => Session
            return SessionStyle;
        }
    }
}
