/*
 * Declares an empty ResourceDictionary subclass that adds no members or behaviour.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.UserInterface.Window.VisualResources
{
    public class f__svn_c2_c2_trunk_source_phonemetest_userinterface_window_visualresources_simpledialogheaderedcontentcontrol_xaml : ResourceDictionary
    {
    }
}
