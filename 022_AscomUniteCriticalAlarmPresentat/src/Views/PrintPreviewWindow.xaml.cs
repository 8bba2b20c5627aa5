/*
 * Modal print preview window whose DataContext is a PrintPreviewWindowViewModel. Print clones the
 * view model, asks the user for a printer and renders the pages to the printable area. Each page
 * visual is wrapped in a FixedPage of a FixedDocument, the paginator is sent to the printer, and
 * the window closes with DialogResult true. Cancel closes it with false. While the print dialog is
 * open, this window is made the application's main window and the previous one is restored
 * afterwards. A System.Drawing PrintDocument page handler also counts pages against the clone.
 */
using System;
using System.Drawing.Printing;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Printing;
using Ascom.Unite.Presentation.Controls;
using PrintDialog = System.Windows.Controls.PrintDialog;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// Interaction logic for PrintPreviewWindow.xaml.
    /// </summary>
    public partial class PrintPreviewWindow : Window
    {
        private static readonly ResourceManager ResourceManagerInstance = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        private readonly PrintDocument printDocument;
        /// <summary>
        /// Incremented once per PrintPage call and compared with the clone's page count.
        /// </summary>
        private int currentPage;

        private PrintPreviewWindowViewModel printPreview;

        public PrintPreviewWindow()
        {
            InitializeComponent();
            this.printDocument = new PrintDocument();
            this.printDocument.PrintPage += this.PrintPage;

            Title = ResourceManagerInstance.GetString("Print_Preview_Header");
            PrintButton.Content = ResourceManagerInstance.GetString("Print_Preview_Button_Print");
            CancelButton.Content = ResourceManagerInstance.GetString("Print_Preview_Button_Cancel");
        }

        /// <summary>
        /// The clone is made lazily if Print has not set one yet. HasMorePages stays true while the
        /// clone has more pages than have been handled; with 3 pages, the first two calls report
        /// more pages and the third reports none.
        /// </summary>
        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            if (printPreview == null)
            {
                var dataContext = (PrintPreviewWindowViewModel)DataContext;
                printPreview = dataContext.Clone();
            }

            this.currentPage++;
            e.HasMorePages = this.printPreview.Pages.Count > this.currentPage;
        }

        private void Print(object sender, RoutedEventArgs e)
        {
            var dataContext = (PrintPreviewWindowViewModel)DataContext;
            // Rendering works on a clone rather than on the DataContext object shown in the
            // preview.
            printPreview = dataContext.Clone();

            var dialog = new PrintDialog();
            var document = new FixedDocument();

            var tempMainWindow = Application.Current.MainWindow;
            // The finally block restores the previous main window on every exit path, including
            // the lock-abort return and exceptions.
            Application.Current.MainWindow = this;
            try
            {
                if (dialog.ShowDialog() == true)
                {
                    // The lock is checked after printer selection, and the window stays open on
                    // abort because DialogResult is not set.
                    if (AutoLockControl.IsLocked)
                    {
                        AutoLockControl.ShowOperationAbortedMessageBox();
                        return;
                    }

                    // The printable area is in DIPs, floored to whole units; for example, 816.96
                    // becomes 816.
                    printPreview.RenderPages((int)Math.Floor(dialog.PrintableAreaWidth), (int)Math.Floor(dialog.PrintableAreaHeight));
                    foreach (var page in printPreview.Pages)
                    {
                        var pageGrid = (System.Windows.Controls.Grid)page.PageVisual;
                        // The page visual is cast directly to Grid and offset 50 left and 20 top
                        // inside its fixed page.
                        pageGrid.Margin = new Thickness(50, 20, 0, 0);
                        this.AddPageElementToDocument(dialog, pageGrid, document);
                    }

                    dialog.PrintDocument(document.DocumentPaginator, string.Empty);

                    this.DialogResult = true;
                }
            }
            finally
            {
                Application.Current.MainWindow = tempMainWindow;
            }
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Each call sets the paginator page size to the printable area and appends one page. The
        /// element is measured and arranged at that size so it has a layout before printing. It
        /// becomes a FixedPage child, so it must not already have a visual parent.
        /// </summary>
        private void AddPageElementToDocument(PrintDialog printDialog, UIElement pageElement, FixedDocument document)
        {
            var pageSize = new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight);
            document.DocumentPaginator.PageSize = pageSize;

            var fixedPage = new FixedPage
                {
                    Width = pageSize.Width,
                    Height = pageSize.Height
                };

            fixedPage.Children.Add(pageElement);
            fixedPage.Measure(pageSize);
            fixedPage.Arrange(new Rect(default(Point), pageSize));
            fixedPage.UpdateLayout();

            // PageContent takes the FixedPage through IAddChild, which attaches it as the page's
            // child.
            var pageContent = new PageContent();
            ((System.Windows.Markup.IAddChild)pageContent).AddChild(fixedPage);
            document.Pages.Add(pageContent);
        }
    }
}
