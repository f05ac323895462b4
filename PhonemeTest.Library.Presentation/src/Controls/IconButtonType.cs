/*
 * Sixteen button icon kinds covering editing actions, printout preview, print and save, single or
 * double page and in/out zoom, and previews.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.Library.Presentation.Controls
{
    public enum IconButtonType
    {
        Delete,
        Add,
        Close,
        Clear,
        Configure,
        Edit,
        PreviewPrintout,
        PrintPrintout,
        SavePrintout,
        Documents,
        Accept,
        ZoomSinglePage,
        ZoomDoublePage,
        ZoomInPage,
        ZoomOutPage,
        ResultsPreview
    }
}
