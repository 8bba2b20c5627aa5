using System;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// A window for showing excel export information
    /// </summary>
    public partial class ExcelExportWindow
    {
        private const int GWL_STYLE = -16;
        private const uint WS_SYSMENU = 0x00080000; // from winuser.h

        /// <summary>
        /// It is static, so all export windows share one ResourceManager for the localization
        /// resource.
        /// </summary>
        private static readonly ResourceManager ResourceManagerInstance =
            new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelExportWindow"/> class.
        /// </summary>
        public ExcelExportWindow()
        {
            this.InitializeComponent();
            this.Title = ResourceManagerInstance.GetString("ExcelExport_MainDialog_Header");
        }

        /// <summary>
        /// Hides the system menu in the window
        /// </summary>
        /// <param name="e">event arguments</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // OnSourceInitialized is the first point at which the native window handle exists,
            // which the style change needs.
            var hwnd = new WindowInteropHelper(this).Handle;

            // Change the window style to not include WS_SYSMENU
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

            base.OnSourceInitialized(e);
        }

        [DllImport("user32.dll")]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
