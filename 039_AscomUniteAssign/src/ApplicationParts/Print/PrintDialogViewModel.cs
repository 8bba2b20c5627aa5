/*
 * Builds the print preview and sends it to the printer. A preview is built by asking PrintEngine
 * for a flow document for staff or for locations, wrapping its paginator in
 * DocumentPaginatorWrapper to add headers, writing the pages into an in-memory XPS package, and
 * exposing the resulting fixed document as Document for the view to bind. The package is
 * registered in PackageStore under one fixed URI, and that entry is removed before every rebuild
 * and on Unload. Printing rebuilds the preview from the printer's current printable area and then
 * prints Document.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Controls;
using Prism.Commands;

namespace Ascom.Unite.Assign.ApplicationParts.Print
{
    /// <summary>
    /// Represents the ViewModel for the PrintDialog Screen
    /// </summary>
    public class PrintDialogViewModel : ViewModelBase
    {
        private ExportInformationModel printInfo;
        private PrintMode printMode;
        private IDocumentPaginatorSource document;
        /// <summary>
        /// One system print dialog is kept for the view model's lifetime. Its printable area sizes
        /// every preview, so settings chosen in ShowDialog feed the next rebuild.
        /// </summary>
        private readonly System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
        private UserInfo currentUser;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintDialogViewModel"/> class.
        /// </summary>
        public PrintDialogViewModel()
        {
            // Staff is the starting mode. Both mode commands call the same loader, which reads
            // Printmode, so the mode must already be set when a command runs.
            this.Printmode = PrintMode.Staff;

            this.StaffCommand = new DelegateCommand(this.LoadPrintPreview);
            this.LocationCommand = new DelegateCommand(this.LoadPrintPreview);
            this.PrintCommand = new DelegateCommand(this.PrintDocument);
            this.CancelCommand = new DelegateCommand(this.CancelPrint);
        }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        public UserInfo CurrentUser
        {
            get { return this.currentUser; }
            set { this.SetProperty(ref this.currentUser, value); }
        }

        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        public Window View { get; set; }

        /// <summary>
        /// Gets the staff command.
        /// </summary>
        public DelegateCommand StaffCommand { get; }

        /// <summary>
        /// Gets the location command.
        /// </summary>
        public DelegateCommand LocationCommand { get; }

        /// <summary>
        /// Gets the print command.
        /// </summary>
        public DelegateCommand PrintCommand { get; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public DelegateCommand CancelCommand { get; }

        /// <summary>
        /// Gets or sets the print mode.
        /// </summary>
        /// <value>
        /// The print mode.
        /// </value>
        public PrintMode Printmode
        {
            get
            {
                return this.printMode;
            }

            set
            {
                this.SetProperty(ref this.printMode, value);
            }
        }

        /// <summary>
        /// Gets or sets the document.
        /// </summary>
        /// <value>
        /// The document.
        /// </value>
        public IDocumentPaginatorSource Document
        {
            get
            {
                return this.document;
            }

            set
            {
                this.SetProperty(ref this.document, value);
            }
        }

        /// <summary>
        /// Stores the export model and user before building the first preview, because the loaders
        /// and the header wrapper read both.
        /// </summary>
        public void Initialize(IShellViewModel svm, IUniteFacade facade, ExportInformationModel printInfo)
        {
            this.Initialize(svm, facade);
            this.printInfo = printInfo;
            this.CurrentUser = facade.CurrentUser;

            this.LoadPrintPreview();
        }

        public override void Unload()
        {
            base.Unload();

            // Releases the registered preview package, so a later preview can register the same
            // URI again.
            PackageStore.RemovePackage(new Uri("memorystream://PreviewXps.xps"));
        }

        private void LoadPrintPreview()
        {
            switch (this.Printmode)
            {
                case PrintMode.Location:
                    {
                        this.LoadDocumentForLocations();
                        break;
                    }

                case PrintMode.Staff:
                    {
                        this.LoadDocumentForStaff();
                        break;
                    }
            }
        }

        /// <summary>
        /// PackageStore.AddPackage fails on a URI that is already registered, so the previous
        /// preview's entry is removed first.
        /// </summary>
        private void LoadDocumentForLocations()
        {
            PackageStore.RemovePackage(new Uri("memorystream://PreviewXps.xps"));

            var pageSize = new Size(this.printDialog.PrintableAreaWidth, this.printDialog.PrintableAreaHeight);
            var margin = new Thickness(57, 38, 38, 38);
            // The 70 passed here matches the header band that DocumentPaginatorWrapper subtracts
            // from the content height.
            var fd = PrintEngine.FlowDocumentForLocations(this.printInfo, pageSize, margin, 70);

            // The package lives only in memory; registering it under the URI lets the XPS document
            // and its fixed document sequence resolve their parts through PackageStore.
            var package = Package.Open(new MemoryStream(), FileMode.Create, FileAccess.ReadWrite);
            var packageUri = new Uri("memorystream://PreviewXps.xps");
            PackageStore.AddPackage(packageUri, package);

            var xpsDocument = new XpsDocument(package) { Uri = packageUri };
            var paginatorWrapper = new DocumentPaginatorWrapper(((IDocumentPaginatorSource)fd).DocumentPaginator, pageSize, margin, this.ShellViewModel.CurrentUnit.Name, this.printInfo, this.CurrentUser);
            var xpsDocumentWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);

            // Writing pulls every page through the wrapper's GetPage, so the headers are fixed
            // into the XPS content at this point.
            xpsDocumentWriter.Write(paginatorWrapper);

            // Setting Document raises a change notification, so a bound viewer shows the new
            // preview.
            this.Document = xpsDocument.GetFixedDocumentSequence();

            xpsDocument.Close();
        }

        /// <summary>
        /// Same pipeline as the location preview; only the PrintEngine call that builds the flow
        /// document differs.
        /// </summary>
        private void LoadDocumentForStaff()
        {
            PackageStore.RemovePackage(new Uri("memorystream://PreviewXps.xps"));

            var pageSize = new Size(this.printDialog.PrintableAreaWidth, this.printDialog.PrintableAreaHeight);
            var margin = new Thickness(57, 38, 38, 38);
            var fd = PrintEngine.FlowDocumentForStaff(this.printInfo, pageSize, margin, 70);

            var package = Package.Open(new MemoryStream(), FileMode.Create, FileAccess.ReadWrite);
            var packageUri = new Uri("memorystream://PreviewXps.xps");
            PackageStore.AddPackage(packageUri, package);

            var xpsDocument = new XpsDocument(package) { Uri = packageUri };
            var paginatorWrapper = new DocumentPaginatorWrapper(((IDocumentPaginatorSource)fd).DocumentPaginator, pageSize, margin, this.ShellViewModel.CurrentUnit.Name, this.printInfo, this.CurrentUser);
            var xpsDocumentWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);

            xpsDocumentWriter.Write(paginatorWrapper);

            this.Document = xpsDocument.GetFixedDocumentSequence();

            xpsDocument.Close();
        }

        private void CancelPrint()
        {
            // Setting DialogResult closes the window when it was shown modally; without a view,
            // cancelling does nothing.
            if (this.View != null)
            {
                this.View.DialogResult = false;
            }
        }

        private void PrintDocument()
        {
            // The application's main window points at this dialog while printing, and the finally
            // block restores the previous one on every exit, including the lock return and
            // exceptions.
            var prevWin = Application.Current.MainWindow;

            try
            {
                Application.Current.MainWindow = this.View;

                if (this.printDialog.ShowDialog() == true)
                {
                    // If the application locked while the system dialog was open, the job is
                    // dropped, DialogResult is left unset and the window stays open.
                    if (AutoLockControl.IsLocked)
                    {
                        AutoLockControl.ShowOperationAbortedMessageBox();

                        return;
                    }

                     // reload print-document, because print area could be changed by a changed printer-setting-model
                     // e.g.: changed from portrait to landscape
                    this.LoadPrintPreview();

                    // Prints the preview just rebuilt with the printer's current area, not the one
                    // shown before the dialog opened.
                    this.printDialog.PrintDocument(this.document.DocumentPaginator, "Ascom Assign - Assignments Print Job");

                    if (this.View != null)
                    {
                        this.View.DialogResult = true;
                    }
                }
            }
            finally
            {
                Application.Current.MainWindow = prevWin;
            }
        }

        /// <summary>
        /// Represents the print mode.
        /// </summary>
        public enum PrintMode
        {
            /// <summary>
            /// Location print mode.
            /// </summary>
            Location = 0,

            /// <summary>
            /// Staff print mode.
            /// </summary>
            Staff = 1
        }
    }
}
