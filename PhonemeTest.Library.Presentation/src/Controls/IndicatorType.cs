/*
 * Fifteen indicator kinds: none, checked variants, message severities, progress states from not
 * started through running to finished, and plain left or right.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public enum IndicatorType
    {
        None,
        Checked,
        CheckedLeft,
        CheckedRight,
        Information,
        Question,
        Exclamation,
        Error,
        ProgressNotStarted,
        ProgressRunning,
        ProgressRunningUp,
        ProgressRunningDown,
        ProgressFinished,
        Left,
        Right
    }
}
