/*
 * Base for wizard pages. Each page supplies a Header and a Description and reports through
 * CanProceed whether the wizard may move on, both as a property change and as CanProceedChanged.
 * Pages ask the host for a message box through MessageBoxDisplayRequested, and BecameCurrent is a
 * virtual hook that subclasses extend.
 */
using System;
using System.Windows.Forms;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	public abstract class PageViewModel : BaseViewModel
	{
		private bool canProceed;

		protected PageViewModel()
			: this(false)
		{
		}

		protected PageViewModel(bool canProceed)
		{
			this.canProceed = canProceed;
			IsVisible = true;
		}

		public abstract string Header { get; }
		public abstract string Description { get; }

		public event EventHandler<MessageBoxDisplayEventArgs> MessageBoxDisplayRequested;
		public event EventHandler<ProceedEventArgs> CanProceedChanged;

		public bool DescriptionExists => !string.IsNullOrEmpty(Description);

		public virtual bool CanProceed
		{
			get { return canProceed; }
			// Both events fire on every assignment, even when the value does not change.
			set
			{
				canProceed = value;
				RaisePropertyChanged(() => CanProceed);
				OnCanProceedChanged(canProceed);
			}
		}

		public bool IsVisible { get; set; }

		protected void OnMessageBoxDisplayRequest(string title)
		{
			var handler = MessageBoxDisplayRequested;

			if (handler != null)
			{
				handler(this, new MessageBoxDisplayEventArgs { Title = title });
			}
		}

		public virtual void BecameCurrent()
		{
			RaisePropertyChanged(() => DescriptionExists);
		}

		private void OnCanProceedChanged(bool value)
		{
			// Copying the handler first means an unsubscribe on another thread cannot leave a null
			// between the check and the call.
			var handler = CanProceedChanged;
			if (handler != null)
			{
				handler(this, new ProceedEventArgs(value));
			}
		}
	}
}
