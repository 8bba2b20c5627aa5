namespace Ascom.Unite.Presentation.Views
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Interop;
	using System.Windows.Threading;

	/// <summary>
	/// Interaction logic for ConfirmationMessageWindow.xaml.
	/// </summary>
	/// <seealso cref="Window" />
	public partial class ConfirmationWindow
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
		/// Initializes a new instance of the <class>ConfirmationWindow</class> class.
		/// </summary>
		public ConfirmationWindow()
		{
			// Named buttons exist only after InitializeComponent, and the deferred handler uses
			// them.
			this.InitializeComponent();
			this.IsVisibleChanged += this.ConfirmationWindow_IsVisibleChanged;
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
		/// Handles the IsVisibleChanged event of the ConfirmationWindow control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private void ConfirmationWindow_IsVisibleChanged(
			object sender,
			DependencyPropertyChangedEventArgs e)
		{
			// The focus work runs only when the window becomes visible, not when it is hidden.
			if ((bool)e.NewValue)
			{
				// Focus is deferred until the dispatcher reaches ContextIdle, when the window is
				// idle and the focus is more likely to stay where it is set.
				this.Dispatcher?.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
				{
					// If both buttons are IsDefault, Cancel is handled second and ends up with the
					// focus.
					if (this.BtnOk.IsDefault)
					{
						this.BtnOk.Focus();
						// The button is redrawn so that its default or focus visual updates at
						// once.
						this.BtnOk.InvalidateVisual();
					}

					if (!this.BtnCancel.IsDefault)
					{
						return;
					}

					this.BtnCancel.Focus();
					this.BtnCancel.InvalidateVisual();
				}));
			}
		}

		/// <summary>
		/// Handles the Click event of the ConfirmClick control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void ConfirmClick(object sender,
			RoutedEventArgs e)
		{
			// Setting DialogResult also closes a window that was opened with ShowDialog.
			this.DialogResult = true;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Interop.HwndSource.SourceInitialized" /> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The window handle is valid only from SourceInitialized on, so the style cannot be
			// changed earlier.
			var hwnd = new WindowInteropHelper(this).Handle;

			// remove 'SYSMENU' from the window style
			SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

			base.OnSourceInitialized(e);
		}

		/// <summary>
		/// Handles the Click event of the BtnCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
		private void BtnCancel_Click(object sender, RoutedEventArgs e)
		{
			// Closing without setting DialogResult makes ShowDialog return false.
			this.Close();
		}
	}
}
