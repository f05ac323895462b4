/*
 * Page sizes, header and footer heights and margins used to lay out printed reports, plus the
 * fallback and minimum page sizes used by PrintDialogContext. The values are WPF
 * device-independent units of 1/96 inch, so Letter's 816 is 8.5 inches times 96.
 */
using System.Windows;

namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
    public static class PageSetupDefaults
    {
        public const int WidthISOA4 = 793;
        public const int HeightISOA4 = 1122;
        public const int WidthLetter = 816;
        public const int HeightLetter = 1056;
        
        public const int HeaderHeight = 46;
        public const int FooterHeight = 46;
        public const int DistanceBetweenPageAndDate = 100;

        public const int MarginLeft = 83;
        public const int MarginRight = 42;
        public const int MarginTop = 33;
        public const int MarginBottom = 33;

        public static Size DefaultPageSize
        {
            // Returns a new Size on every read.
            get { return new Size(WidthISOA4, HeightLetter); }
        }

        /// <summary>
        /// PrintDialogContext replaces any print ticket narrower than this width.
        /// </summary>
        public static readonly Size MinimalPageSize = new Size(397, 561);
        
    }
}
