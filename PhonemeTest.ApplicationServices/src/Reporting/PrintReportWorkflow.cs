namespace Norlebex.PhonemeTest.ApplicationServices.Reporting
{
    using System;
    using System.Printing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Xps;

    using Norlebex.Core;
    using Norlebex.Core.Logging;
    using Norlebex.Core.Presentation.Workflows;
    using Norlebex.PhonemeTest.ApplicationServices.Reporting.Models;
    using Norlebex.PhonemeTest.ApplicationServices.Views;

    /// <summary>The print report workflow.</summary>
    public class PrintReportWorkflow : WorkflowBase<bool>
    {
        private readonly IReportTemplateFactory _reportTemplateFactory;
        private readonly IViewsController _viewsController;
        private IPrintReportData _printReportData;

        /// <summary>Initializes a new instance of the <see cref="PrintReportWorkflow"/> class.</summary>
        /// <param name="logService">The log services.</param>
        /// <param name="workflowRegistrationManagement">The workflow registration management.</param>
        /// <param name="reportTemplateFactory">The report template factory.</param>
        /// <param name="viewsController">The view controller.</param>
        public PrintReportWorkflow(
            [LogServiceName] ILogService logService,
            IWorkflowRegistrationManagement workflowRegistrationManagement,
            IReportTemplateFactory reportTemplateFactory,
            IViewsController viewsController) 
            : base(logService, workflowRegistrationManagement)
        {
            _reportTemplateFactory = Guard.ArgumentNotNull(reportTemplateFactory, "reportTemplateFactory");
            _viewsController = Guard.ArgumentNotNull(viewsController, "viewsController");
        }

        /// <summary>The initialize.</summary>
        /// <param name="printReportData">The print report data.</param>
        /// <returns>The <see cref="PrintReportWorkflow"/>.</returns>
        public PrintReportWorkflow Initialize(IPrintReportData printReportData)
        {
            _printReportData = printReportData;

            // The print-active flag is kept false until the workflow runs, so the view does not
            // show printing as active in the meantime.
            _viewsController.IsPrintResultsActive = false;

            SetAsInitialized();
            return this;
        }

        /// <summary>The run.</summary>
        /// <returns>Always true  </returns>
        /// <exception cref="WorkflowException">Thrown when the result of the run is needed but could not being produced.</exception>
        protected override bool RunInternal()
        {
            LogService.DebugFormat("Workflow deals with printing the scores");

            _viewsController.IsPrintResultsActive = true;

            PrintDialogContext printDialogContext;
            if (TryAskingUserForPrinter(out printDialogContext))
            {
                // The template is sized to the width of the paper chosen in the dialog, so the
                // report must be built only after the user has picked a printer.
                var templateModel = new TestResultTemplateModel(_printReportData.TestResult, printDialogContext.PageMediaSize.Width, _printReportData.Language);
                var flowDocument = _reportTemplateFactory.CreateTemplate(templateModel);

                DispatcherOperationCallback dispatcherOperationCallback = param =>
                {
                    return null; // Flow document paginator is going to be invalidate when the real printer settings get set.
                };

                // Running an empty callback at Loaded priority blocks until pending dispatcher
                // work of higher priority is done, which lets the created document settle before
                // pagination.
                Dispatcher.CurrentDispatcher.Invoke(DispatcherPriority.Loaded, dispatcherOperationCallback, null);

                LogService.DebugFormat("User wants to print a patients tests results");

                Print(printDialogContext, flowDocument);
            }

            // The flag is reset whether or not the user picked a printer. An exception thrown
            // before this point leaves it set.
            _viewsController.IsPrintResultsActive = false;

            return true;
        }

        private static bool TryAskingUserForPrinter(out PrintDialogContext printDialogContext)
        {
            var printDialog = new PrintDialog();

            var result = printDialog.ShowDialog();
            // The print goes ahead only when the dialog returned true. False and null both count
            // as cancel.
            if (result.GetValueOrDefault() && result.HasValue)
            {
                try
                {
                    // This sets the job name shown in the printer queue for this report.
                    printDialog.PrintQueue.CurrentJobSettings.Description = "Phoneme Test Report";
                }
                catch
                {
                    throw;
                }

                printDialogContext = new PrintDialogContext(printDialog);
                return true;
            }

            printDialogContext = null;
            return false;
        }

        private void Print(PrintDialogContext printDialogContext, IDocumentPaginatorSource flowDocument)
        {
            var xpsDocumentWriter = PrintQueue.CreateXpsDocumentWriter(printDialogContext.PrintQueue);

            var paginator = new TemplateDocumentPaginator(flowDocument.DocumentPaginator, printDialogContext.PageMediaSize, _reportTemplateFactory, _printReportData);

            // Print queue, print system, argument and XPS writer failures are only logged, so the
            // workflow still returns true when printing fails.
            try
            {
                xpsDocumentWriter.Write(paginator, printDialogContext.PrintTicket);

                LogService.DebugFormat("User prints a patients tests results");
            }
            catch (PrintQueueException)
            {
                LogService.DebugFormat("Prints exception: PrintQueueException");
            }
            catch (PrintSystemException)
            {
                LogService.DebugFormat("Prints exception: PrintSystemException");
            }
            catch (ArgumentException)
            {
                LogService.DebugFormat("Prints exception: ArgumentException");
            }
            catch (XpsWriterException)
            {
                LogService.DebugFormat("Prints exception: XpsWriterException");
            }
        }
    }

    /// <summary>The template document paginator.</summary>
    public class TemplateDocumentPaginator : DocumentPaginator
    {
        private readonly DocumentPaginator _paginator;
        private readonly Size _pageSize;
        private readonly IReportTemplateFactory _reportTemplateFactory;
        private readonly IPrintReportData _printReportData;

        /// <summary>Initializes a new instance of the <see cref="TemplateDocumentPaginator"/> class.</summary>
        /// <param name="paginator">The paginator.</param>
        /// <param name="pageSize">The page size.</param>
        /// <param name="reportTemplateFactory">The report template factory.</param>
        /// <param name="printReportData">The print report data.</param>
        public TemplateDocumentPaginator(DocumentPaginator paginator, Size pageSize, IReportTemplateFactory reportTemplateFactory, IPrintReportData printReportData)
        {
            _paginator = paginator;
            _pageSize = pageSize;
            _reportTemplateFactory = reportTemplateFactory;
            _printReportData = printReportData;

            // Printable content height is the page height less a top margin of 33, a header band
            // of 46, a footer band of 46 and a bottom margin of 33. On a page 1123 high this
            // leaves 965 for content.
            var pageHeight = (pageSize.Height - 33 - 46 - 33 - 46);
            // Content width drops a left margin of 83 and a right margin of 42. On a page 794 wide
            // this leaves 669.
            var pageWidth = (pageSize.Width - 83 - 42);

            // The inner paginator lays out the content area only, so the page count reflects the
            // space left after the header, footer and margins.
            _paginator.PageSize = new Size(pageWidth, pageHeight);
        }

        /// <summary>The get page.</summary>
        /// <param name="pageNumber">The page number.</param>
        /// <returns>The <see cref="DocumentPage"/>.</returns>
        public override DocumentPage GetPage(int pageNumber)
        {
            // The page count is recomputed only when page 0 is requested. This relies on the
            // writer asking for pages in order starting at 0, after the print ticket's paper size
            // has been applied.
            if (pageNumber == 0)
            {
                _paginator.ComputePageCount(); // Pagination of the document is done after set of the real printer settings which consider the real paper size (e.g. DIN A4, DIN A5)
            }

            var page = _paginator.GetPage(pageNumber);

            var docVisual = new ContainerVisual();

            var contentVisual = new ContainerVisual();
            contentVisual.Children.Add(page.Visual);
            // This shifts the content down by the header height of 46 so it starts below the
            // header band.
            contentVisual.Transform = new MatrixTransform(1, 0, 0, 1, 0, 46);

            docVisual.Children.Add(contentVisual);
            // This shifts the whole page, header and footer included, right by the left margin of
            // 83 and down by the top margin of 33.
            docVisual.Transform = new MatrixTransform(1, 0, 0, 1, 83, 33);

            docVisual.Children.Add(CreateHeader());
            docVisual.Children.Add(CreateFooter(pageNumber));

            // The returned page takes the full paper size, while the bleed and content boxes still
            // come from the inner page.
            var documentPage = new DocumentPage(docVisual, _pageSize, page.BleedBox, page.ContentBox);

            return documentPage;
        }

        private Visual CreateFooter(int pageNumber)
        {
            var footerSize = GetFooterSize();
            // The footer top is placed relative to the already shifted page. For example, 33 + 46
            // + 965 = 1044, which is the page height less 33, 46 and 33 on a page 1123 high.
            var footerVerticalOffset = _pageSize.Height - 33 - 46 - 33;

            // Footer numbers are 1-based, so page index 0 prints as page 1. The total comes from
            // the inner paginator's count.
            var viewModel = new FooterTemplateModel(pageNumber + 1, _paginator.PageCount, _printReportData.Language);

            var footerTemplate = _reportTemplateFactory.CreateFooterTemplate(viewModel, footerSize, footerVerticalOffset);

            return footerTemplate;
        }

        private FrameworkElement CreateHeader()
        {
            var headerViewModel = new HeaderTemplateModel(_printReportData.TestResult.Patient, _printReportData.Language);

            // The integer cast truncates fractional page widths before the margins are subtracted,
            // so the header can be up to one unit narrower than the content width.
            var headerWidth = (int)_pageSize.Width - 83 - 42;
            var headerSize = new Size(headerWidth, 46);

            var header = _reportTemplateFactory.CreateHeaderTemplate(headerViewModel, headerSize);
            return header;
        }

        private Size GetFooterSize()
        {
            var footerWidth = (int)_pageSize.Width - 83 - 42;
            var footerSize = new Size(footerWidth, 46);

            return footerSize;
        }

        /// <summary>Gets a value indicating whether is page count valid.</summary>
        public override bool IsPageCountValid
        {
            get
            {
                return _paginator.IsPageCountValid;
            }
        }

        /// <summary>Gets a value indicating the maximum number of pages the document paginator might be able to produce.</summary>
        public override int PageCount
        {
            get
            {
                return _paginator.PageCount;
            }
        }

        /// <summary>Gets or sets the preferred layout size of the pages produced by this DocumentPaginator.</summary>
        public override Size PageSize
        {
            get
            {
                return _paginator.PageSize;
            }

            set
            {
                _paginator.PageSize = value;
            }
        }

        /// <summary>Gets the source of this DocumentPaginator.</summary>
        public override IDocumentPaginatorSource Source
        {
            get
            {
                return _paginator.Source;
            }
        }
    }
}
