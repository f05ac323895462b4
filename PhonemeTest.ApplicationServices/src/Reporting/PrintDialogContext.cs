/*
 * Works out the print queue and ticket for report printing, either from a given dialog or from the
 * local default queue. It falls back to a portrait ticket of the default page size when the ticket
 * is missing, has no media size or is narrower than the minimum width. The page size is then read
 * from the ticket, or returned empty when its dimensions are absent.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;

namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
    public class PrintDialogContext
    {
        public PrintDialogContext(PrintDialog printDialog)
        {
            var minimalPageSize = PageSetupDefaults.MinimalPageSize;
            var defaultPageSize = PageSetupDefaults.DefaultPageSize;

            if (printDialog != null)
            {
                PrintQueue = printDialog.PrintQueue;
                // The dialog's own ticket comes first; the queue's default ticket is used only
                // when the dialog has none.
                PrintTicket = printDialog.PrintTicket ?? printDialog.PrintQueue.DefaultPrintTicket;
            }
            else
            {
                PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
                PrintTicket = PrintQueue.DefaultPrintTicket;
            }

            
            // Width is nullable, so a null Width makes the comparison false and that ticket is
            // kept. HasPrinterSettings then reports false for it.
            if (PrintTicket == null || 
                PrintTicket.PageMediaSize == null ||
                PrintTicket.PageMediaSize.Width < minimalPageSize.Width)
            {
                // Only the ticket is replaced; PrintQueue stays as it was resolved above.
                PrintTicket = new PrintTicket
                {
                    PageMediaSize = new PageMediaSize(defaultPageSize.Width, defaultPageSize.Height),
                    PageOrientation = PageOrientation.Portrait
                };
            }
        }

        public PrintQueue PrintQueue { get; private set; }
        public PrintTicket PrintTicket { get; private set; }

        public bool HasPrinterSettings
        {
            get { return PrintTicket != null && PrintTicket.PageMediaSize != null && PrintTicket.PageMediaSize.Width != null && PrintTicket.PageMediaSize.Height != null; }
        }

        public Size PageMediaSize {
            get 
            { 
                if (HasPrinterSettings)
                {
                    return new Size(PrintTicket.PageMediaSize.Width.Value, PrintTicket.PageMediaSize.Height.Value);
                }
                // Returns an empty 0 by 0 size when any dimension is missing.
                return new Size();
            } 
        }
    }
}
