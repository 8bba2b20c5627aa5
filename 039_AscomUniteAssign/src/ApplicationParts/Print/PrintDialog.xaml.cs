/*
 * Code-behind for the print preview window. Both constructors take the view model from the window
 * resource "ViewModel", initialize it with the shared shell and facade services, give it this
 * window, and unload it when the window unloads. Only the second passes an export model. When the
 * native window is created, its minimize box is removed. Once loaded, the viewer fits its pages
 * across and the two buttons are given a common width.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Assign.ApplicationParts.Print
{
    /// <summary>
    /// Interaction logic for PrintDialog.xaml
    /// </summary>
    public partial class PrintDialog
    {
        public PrintDialog()
        {
            this.InitializeComponent();

            this.Model.Initialize(Common.ServiceLocator.ShellViewModel, Common.ServiceLocator.UniteFacade);
            this.Model.View = this;
            this.Unloaded += (sender, e) => this.Model.Unload();
            this.SourceInitialized += this.MainWindow_SourceInitialized;
        }

        public PrintDialog(Models.ExportInformationModel informationModel)
        {
            this.InitializeComponent();

            this.Model.Initialize(Common.ServiceLocator.ShellViewModel, Common.ServiceLocator.UniteFacade, informationModel);
            this.Model.View = this;
            this.Unloaded += (sender, e) => this.Model.Unload();
            this.SourceInitialized += this.MainWindow_SourceInitialized;
        }

        public PrintDialogViewModel Model => (PrintDialogViewModel)this.Resources["ViewModel"];

        /// <summary>
        /// -16 selects the window style value, and 0x00020000 is the minimize-box style bit.
        /// </summary>
        private const int GWL_STYLE_REMOVEMINIMIZE = -16;

        private const int WS_MINIMIZEBOX = 0x00020000;

        [DllImport("user32.dll", SetLastError = true)]

        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]

        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).EnsureHandle();
            // Reads the current style, clears only the minimize bit, and writes the result back,
            // so every other style bit stays as it was.
            SetWindowLong(hwnd, GWL_STYLE_REMOVEMINIMIZE, GetWindowLong(hwnd, GWL_STYLE_REMOVEMINIMIZE) & ~WS_MINIMIZEBOX);
        }

        private void DocumentViewer_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The buttons are already laid out here, so ActualWidth is valid; widths of 74.3 and
            // 80.6 both become 81.
            this.documentViewer.FitToMaxPagesAcross();

            // Give the Print and Cancel buttons the same width
            OkButton.Width = CancelButton.Width = Math.Ceiling(Math.Max(OkButton.ActualWidth, CancelButton.ActualWidth));
        }
    }
}
