/*
 * Reads two environment flags once, in the static constructor: hardware transparency support from
 * the OS-version check, and design mode from the default value registered for
 * DesignerProperties.IsInDesignModeProperty on DependencyObject.
 */
namespace Norlebex.Core.Presentation {
    using System.ComponentModel;
    using System.Windows;

    public static class WpfEnvironment {
        static WpfEnvironment() {
            IsHardwareTransparencySupported = EnvironmentHelper.IsVistaOrHigher;
#pragma warning disable 612
            InDesignMode = (bool) DependencyPropertyDescriptor.FromProperty(DesignerProperties.IsInDesignModeProperty, typeof (DependencyObject)).Metadata.DefaultValue;
#pragma warning restore 612
        }

        public static bool IsHardwareTransparencySupported { get; private set; }
        public static bool InDesignMode { get; private set; }
    }
}
