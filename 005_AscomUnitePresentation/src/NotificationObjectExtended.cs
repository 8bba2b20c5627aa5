namespace Ascom.Unite.Presentation
{
	using System.Runtime.CompilerServices;

	using Prism.Mvvm;

	/// <summary>
	/// Provides support for property change notifications.
	/// </summary>
	public class NotificationObjectExtended : BindableBase
	{
		/// <summary>
		/// Creates an event to notify that a property value has changed.
		/// </summary>
		/// <param name="callerName">Name of the caller member.</param>
		public void OnPropertyChanged([CallerMemberName] string callerName = "")
		{
			// The caller's member name is filled in by the compiler, so a property setter can call
			// this with no argument.
			base.OnPropertyChanged(callerName);
		}

		/// <summary>
		/// Notifies subscribers of the property change.
		/// </summary>
		public void RaisePropertyChangedForAllProperties()
		{
			// An empty property name tells WPF bindings that every property on the object has
			// changed, so all of them refresh.
			base.OnPropertyChanged(string.Empty);
		}
	}
}
