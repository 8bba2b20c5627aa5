namespace Ascom.Unite.Presentation.Views
{
	using System;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Interop;

	using Controls;
	using Prism.Mvvm;

	/// <summary>
	/// Class AutoLockWindow.
	/// </summary>
	/// <seealso cref="Window" />
	public partial class AutoLockWindow
	{
		/// <summary>
		/// The gf bycommand
		/// </summary>
		private const uint MF_BYCOMMAND = 0;

		/// <summary>
		/// The SC close
		/// </summary>
		private const uint SC_CLOSE = 0xF060;

		/// <summary>
		/// The allow close
		/// </summary>
		private bool allowClose;

		/// <summary>
		/// Gets the system menu.
		/// </summary>
		/// <param name="hWnd">The h WND.</param>
		/// <param name="bRevert">if set to <c>true</c> [b revert].</param>
		/// <returns>IntPtr.</returns>
		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		/// <summary>
		/// Removes the menu.
		/// </summary>
		/// <param name="hMenu">The h menu.</param>
		/// <param name="nPosition">The n position.</param>
		/// <param name="wFlags">The w flags.</param>
		/// <returns>uint.</returns>
		[DllImport("user32.dll")]
		private static extern uint RemoveMenu(IntPtr hMenu, uint nPosition, uint wFlags);

		/// <summary>
		/// Initializes a new instance of the <see class="AutoLockWindow" /> class.
		/// </summary>
		public AutoLockWindow()
		{
			// The XAML must be loaded first, because Lock and the visibility handler use
			// AutoLockControl.
			this.InitializeComponent();

			// The hook runs on every change of visibility, but the handler only acts when the
			// window is being shown.
			this.IsVisibleChanged += this.AutoLockWindow_IsVisibleChanged;
		}

		/// <summary>
		/// Locks this instance.
		/// </summary>
		public void Lock()
		{
			// The lock flag is set before the password box is cleared and focused, so any bound
			// state is already locked when the user starts typing.
			this.AutoLockControl.ViewModel.IsLocked = true;
			// A password typed before the lock must not remain in the box.
			this.AutoLockControl.PasswordBox.Password = null;
			this.AutoLockControl.PasswordBox.Focus();
		}

		/// <summary>
		/// Forces to close.
		/// </summary>
		public void ForceClose()
		{
			// The flag must be set before Close, because OnClosing cancels every close while it is
			// false.
			this.allowClose = true;
			this.Close();
		}

		/// <summary>
		/// Handles the IsVisibleChanged event of the AutoLockWindow control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
		private void AutoLockWindow_IsVisibleChanged(
			object sender,
			DependencyPropertyChangedEventArgs e)
		{
			// A hide, or a value that is not a bool, is ignored, so the other windows are hidden
			// only when this window is shown.
			if (e.NewValue is not bool show || !show)
			{
				return;
			}

			this.AutoLockControl.HideWindows();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Interop.HwndSource.SourceInitialized" /> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The handle exists from this point on, so the system menu can only be changed here
			// and not in the constructor.
			var hwnd = new WindowInteropHelper(this).Handle;
			// Removing the Close item from the system menu takes away that way of closing, and
			// OnClosing still blocks any other close.
			RemoveMenu(GetSystemMenu(hwnd, false), SC_CLOSE, MF_BYCOMMAND);

			base.OnSourceInitialized(e);
		}

		/// <summary>
		/// Raises the <see cref="E:Closing" /> event.
		/// </summary>
		/// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			// Without ForceClose, every close request is cancelled, including Alt+F4.
			if (!this.allowClose)
			{
				e.Cancel = true;
			}

			base.OnClosing(e);
		}
	}
}
