using System;

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
	/// <summary>
	/// Event arguments used when proceeding with installation or uninstallation. Indicates if it is possible or not.
	/// </summary>
	public class ProceedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProceedEventArgs"/> class.
		/// </summary>
		/// <param name="canProceed"><c>true</c> if it is possible to proceed, otherwise <c>false</c>.</param>
		public ProceedEventArgs(bool canProceed)
		{
		    // Set once here; the private setter keeps the value fixed after construction.
		    this.CanProceed = canProceed;
		}

		/// <summary>
		/// Gets or sets a value indicating whether it is possible or not to proceed with installation or uninstallation.
		/// <c>true</c> if it is possible to proceed, otherwise <c>false</c>.
		/// </summary>
		public bool CanProceed { get; private set; }
	}
}
