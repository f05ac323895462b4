/*
 * Picks an animation frame rate from the machine's WPF rendering tier. It also lets the program
 * make one rate the default DesiredFrameRate for every Timeline.
 */
namespace Norlebex.Core.Presentation
{
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    public static class FrameRateHelper
    {
        public const int DefaultFrameRate = 30;
        public const int MaxFrameRate = 60;
        public const int MediumFrameRate = 24;
        public const int LowFrameRate = 15;
        public const int MinimalFrameRate = 3;

        private static readonly int _autoFrameRate;
        /// <summary>
        /// This stays 0 until SetFrameRate is called, because it is never taken from
        /// _autoFrameRate.
        /// </summary>
        private static int _currentFrameRate;

        static FrameRateHelper()
        {
            // RenderCapability.Tier keeps the tier in its high word, so shifting by 16 gives 0, 1
            // or 2. Tier 2 gives 30 frames per second, tier 1 gives 24, and any other value gives
            // 15.
            switch (RenderCapability.Tier >> 16)
            {
                case 2:
                    _autoFrameRate = DefaultFrameRate;
                    break;
                case 1:
                    _autoFrameRate = MediumFrameRate;
                    break;
                default:
                    _autoFrameRate = LowFrameRate;
                    break;
            }
        }

        public static void SetFrameRate(int desiredFrameRate)
        {
            _currentFrameRate = desiredFrameRate;

            // This replaces Timeline's default DesiredFrameRate, so any animation that sets no
            // rate of its own uses this one.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
                typeof(Timeline),
                new FrameworkPropertyMetadata { DefaultValue = desiredFrameRate });
        }

        public static int AutoFrameRate
        {
            get { return _autoFrameRate; }
        }

        public static int CurrentFrameRate
        {
            get { return _currentFrameRate; }
        }

        public static int CurrentRenderCapabilityTier
        {
            get { return RenderCapability.Tier >> 16; }
        }
    }
}
