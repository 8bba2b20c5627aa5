using System;
using System.Diagnostics;
using System.Windows.Input;

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
	/// <summary>
	/// Example RelayCommand class. See
	/// <a href="https://msdn.microsoft.com/en-us/magazine/dn237302.aspx">
	/// MSDN RelayCommand
	/// </a>.
	/// </summary>
	public class RelayCommand : ICommand
	{
		private readonly Action<object> execute;
		private readonly Predicate<object> canExecute;

		/// <summary>
		/// Initializes a new instance of the <see cref="RelayCommand" /> class.
		/// </summary>
		/// <param name="execute">The execute delegate.</param>
		public RelayCommand(Action<object> execute)
			: this(execute, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RelayCommand" /> class.
		/// </summary>
		/// <param name="execute">The execute delegate.</param>
		/// <param name="canExecute">The can execute delegate.</param>
		public RelayCommand(Action<object> execute, Predicate<object> canExecute)
		{
		    // execute is not checked for null, so Execute throws if none was given.
		    this.execute = execute;
		    this.canExecute = canExecute;
		}

		/// <summary>
		/// Event indicating that state has changed if triggered. Implements ICommand.CanExecuteChanged.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Determines whether this <see cref="RelayCommand" /> can execute in its current state.
		/// </summary>
		/// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
		/// <returns><c>true</c> if this command can be executed; otherwise, <c>false</c>.</returns>
		[DebuggerStepThrough]
		public bool CanExecute(object parameter)
		{
			// With no predicate, the command can always execute.
			return this.canExecute == null || this.canExecute(parameter);
		}

		/// <summary>
		/// Defines the method to be called when the command is invoked.
		/// </summary>
		/// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
		public void Execute(object parameter)
		{
			this.execute(parameter);
		}

		/// <summary>
		/// Call this method to send signal that something has changed about the state of this command. Must be used by the viewmodels properties if used in WPF binding.
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			// Listeners are not attached automatically; bound views update only when this is
			// called.
			if (this.CanExecuteChanged != null)
			{
				// The handler is read twice, so a listener removed on another thread between the
				// check and the call could cause a NullReferenceException.
				this.CanExecuteChanged(this, new EventArgs());
			}
		}
	}
}
