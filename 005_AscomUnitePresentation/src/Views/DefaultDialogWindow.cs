namespace Ascom.Unite.Presentation.Views
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Interop;

	/// <summary>
	/// Class DefaultDialogWindow.
	/// </summary>
	/// <seealso cref="Window" />
	public partial class DefaultDialogWindow
	{
		/// <summary>
		/// Get Window Long
		/// </summary>
		/// <param name="hWnd">The window handle</param>
		/// <param name="nIndex">Index</param>
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		/// <summary>
		/// Set window long.
		/// </summary>
		/// <param name="hWnd">The window handle.</param>
		/// <param name="nIndex">Index</param>
		/// <param name="dwNewLong">dwNewLong</param>
		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		/// <summary>
		/// Set window position
		/// </summary>
		/// <param name="hwnd">Window handle</param>
		/// <param name="hwndInsertAfter">Window handle insert after this value</param>
		/// <param name="x">X parameter</param>
		/// <param name="y">Y parameter</param>
		/// <param name="width">Width of the window</param>
		/// <param name="height">Height of the window.</param>
		/// <param name="flags">.</param>
		[DllImport("user32.dll")]
		internal static extern bool SetWindowPos(
			IntPtr hwnd,
			IntPtr hwndInsertAfter,
			int x,
			int y,
			int width,
			int height,
			uint flags);

		/// <summary>
		/// Set message
		/// </summary>
		/// <param name="hwnd">Window handle.</param>
		/// <param name="msg">The message.</param>
		/// <param name="wParam">WRarm</param>
		/// <param name="lParam">LParm</param>
		/// <returns>IntPtr Pointer.</returns>
		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(
			IntPtr hwnd,
			uint msg,
			IntPtr wParam,
			IntPtr lParam);
		/// <summary>
		/// Removes the minimize
		/// </summary>
		private const int GWL_STYLE_REMOVEMINIMIZE = -16;

		/// <summary>
		/// Removes the icon
		/// </summary>
		private const int GWL_STYLE_REMOVEICON = -20;

		/// <summary>
		/// Maximize box
		/// </summary>
		private const int WS_MAXIMIZEBOX = 0x00010000;

		/// <summary>
		/// Minimize box
		/// </summary>
		private const int WS_MINIMIZEBOX = 0x00020000;

		/// <summary>
		/// No size
		/// </summary>
		private const int SWP_NOSIZE = 0x0001;

		/// <summary>
		/// No move
		/// </summary>
		private const int SWP_NOMOVE = 0x0002;

		/// <summary>
		/// No z order
		/// </summary>
		private const int SWP_NOZORDER = 0x0004;

		/// <summary>
		/// No activate
		/// </summary>
		private const int SWP_NOACTIVATE = 0x0010;

		/// <summary>
		/// Frame changed
		/// </summary>
		private const int SWP_FRAMECHANGED = 0x0020;

		/// <summary>
		/// modal dialog frame
		/// </summary>
		private const int WS_EX_DLGMODALFRAME = 0x0001;

		/// <summary>
		/// Set message
		/// </summary>
		private const uint WM_SETICON = 0x0080;

		/// <summary>
		/// The window handle
		/// </summary>
		private IntPtr windowHandle = IntPtr.Zero;

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultDialogWindow"/> class.
		/// </summary>
		public DefaultDialogWindow()
		{
			// The handler is attached in the constructor, because SourceInitialized fires only
			// once, when the handle is created.
			this.InitializeComponent();
			this.SourceInitialized += this.MainWindowSourceInitialized;
		}

		/// <summary>
		/// Main window source initialized event
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void MainWindowSourceInitialized(object sender, EventArgs e)
		{
			// The handle is kept in a field after the call, but only this method reads it.
			this.windowHandle = new WindowInteropHelper(this).Handle;

			// Every native call below needs a valid handle, so setup stops here if there is none.
			if (this.windowHandle == IntPtr.Zero)
			{
				throw new InvalidOperationException("The window has not yet been completely initialized");
			}

			// Removed minimize from the window
			SetWindowLong(
				this.windowHandle,
				GWL_STYLE_REMOVEMINIMIZE,
				GetWindowLong(this.windowHandle, GWL_STYLE_REMOVEMINIMIZE) & ~WS_MINIMIZEBOX);

			// Removed icon from window
			SetWindowLong(
				this.windowHandle,
				GWL_STYLE_REMOVEICON,
				GetWindowLong(this.windowHandle, GWL_STYLE_REMOVEICON) | WS_EX_DLGMODALFRAME);

			// Removed icon from window completely
			SendMessage(this.windowHandle, WM_SETICON, IntPtr.Zero, IntPtr.Zero);
			// Zero is assigned to both the small icon and the big icon (wParam 0 and 1), because
			// clearing only one could leave the other showing.
			SendMessage(this.windowHandle, WM_SETICON, new IntPtr(1), IntPtr.Zero);

			// Only fixed-size windows are asked to redraw their frame here.
			if (this.ResizeMode == ResizeMode.NoResize)
			{
				// SWP_FRAMECHANGED makes the frame redraw with the new styles, while the other
				// flags keep the size, position, z-order and activation as they are.
				SetWindowPos(
					this.windowHandle,
					IntPtr.Zero,
					0,
					0,
					0,
					0,
					SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED);
			}
		}
	}
}
