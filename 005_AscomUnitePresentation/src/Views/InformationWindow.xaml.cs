namespace Ascom.Unite.Presentation.Views
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Interop;

	/// <summary>
	/// Interaction logic for InformationWindow.xaml.
	/// </summary>
	/// <seealso cref="Window" />
	public partial class InformationWindow
	{
		/// <summary>
		/// The gwl style
		/// </summary>
		private const int GWL_STYLE = -16;

		/// <summary>
		/// The ws sysmenu
		/// </summary>
		private const uint WS_SYSMENU = 0x00080000;

		/// <summary>
		/// Initializes a new instance of the <class>InformationWindow</class> class.
		/// </summary>
		public InformationWindow()
		{
			// This window uses no handle for visibility changes; only the system menu is removed,
			// in OnSourceInitialized.
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets the window long.
		/// </summary>
		/// <param name="hWnd">The h WND.</param>
		/// <param name="nIndex">Index of the n.</param>
		/// <returns>uint.</returns>
		[DllImport("user32.dll")]
		private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Sets the window long.
		/// </summary>
		/// <param name="hWnd">The h WND.</param>
		/// <param name="nIndex">Index of the n.</param>
		/// <param name="dwNewLong">The dw new long.</param>
		/// <returns>System.Int32.</returns>
		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

		/// <summary>
		/// Update information
		/// </summary>
		/// <param name="context">Context object</param>
		public void UpdateInformation(object context)
		{
			// Replacing the DataContext rebinds all the content to the new object.
			this.DataContext = context;
			// The layout is forced at once, so the window can be measured for the new content
			// before it is shown.
			this.UpdateLayout();
		}

		/// <summary>
		/// Handles the Click event of the ConfirmClick control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ConfirmClick(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the window and makes ShowDialog return true.
			this.DialogResult = true;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Interop.HwndSource.SourceInitialized" /> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The window handle is valid only from SourceInitialized on.
			var hwnd = new WindowInteropHelper(this).Handle;

			// remove 'SYSMENU' from the window style
			SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

			// The base runs last, so handlers already see the window without a system menu.
			base.OnSourceInitialized(e);
		}
	}
}
