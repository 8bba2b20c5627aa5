namespace Ascom.Unite.Presentation.Views
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Interop;

	/// <summary>
	/// Class IconlessWindow.
	/// </summary>
	/// <seealso cref="Window" />
	public class IconlessWindow : Window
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
		/// Raises the <see cref="E:System.Windows.Interop.HwndSource.SourceInitialized" /> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The handle exists from this point on, so removing the system-menu style is possible
			// only here or later.
			var hwnd = new WindowInteropHelper(this).Handle;

			// remove 'SYSMENU' from the window style
			SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

			// The base is called after the style change, so subscribers to SourceInitialized
			// already see the reduced frame.
			base.OnSourceInitialized(e);
		}
	}
}
