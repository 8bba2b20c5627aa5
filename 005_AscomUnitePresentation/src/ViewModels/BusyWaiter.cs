namespace Ascom.Unite.Presentation.ViewModels
{
	using System;
	using System.Collections.Generic;

	using Ascom.Unite.Presentation.Facades;

	using Prism.Mvvm;

	/// <summary>
	/// Tracks the busy state of several sources.
	/// </summary>
	/// <seealso cref="BindableBase" />
	public class BusyWaiter : BindableBase, IBusy
	{
		/// <summary>
		/// The source dictionary
		/// </summary>
		private readonly Dictionary<string, long> sourceDictionary = [];

		/// <summary>
		/// A flag indicating whether to accept double source
		/// </summary>
		private readonly bool strict;

		/// <summary>
		/// Initializes a new instance of the <see cref="BusyWaiter" /> class.
		/// </summary>
		public BusyWaiter()
			: this(false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BusyWaiter" /> class.
		/// </summary>
		/// <param name="strict">The strict.</param>
		public BusyWaiter(bool strict) => this.strict = strict;

		/// <summary>
		/// Gets a value indicating whether this instance is busy.
		/// </summary>
		/// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
		public bool IsBusy => this.sourceDictionary.Count > 0;

		/// <inheritdoc />
		public void Clear()
		{
			// Clear takes no lock, unlike SetBusyState, and raises the notification on the calling
			// thread.
			this.sourceDictionary.Clear();
			// IsBusy is read from the entry count, so it becomes false at once.
			this.OnPropertyChanged(() => this.IsBusy);
		}

		/// <inheritdoc />
		public void SetBusyState(string source, bool state = true)
		{
			// The object stays busy while at least one source is recorded; a second true for the
			// same source adds no count.
			if (state)
			{
				lock (this.sourceDictionary)
				{
					// In strict mode a repeated source is passed on to Add, which throws for a key
					// that already exists.
					if (!this.sourceDictionary.ContainsKey(source) || this.strict)
					{
						// The stored value is the time the source became busy, and nothing shown
						// here reads it.
						this.sourceDictionary.Add(source, DateTime.Now.Ticks);
					}
				}
			}
			else
			{
				lock (this.sourceDictionary)
				{
					// Releasing a source that was never set does nothing.
					if (this.sourceDictionary.TryGetValue(source, out _))
					{
						this.sourceDictionary.Remove(source);
					}
				}
			}

			// The notification is sent through the dispatcher, so callers on any thread can change
			// the state.
			Dispatcher.BeginInvoke(() => this.OnPropertyChanged(() => this.IsBusy));
		}

		/// <inheritdoc />
		public bool CheckIfBusy(string source) => this.sourceDictionary.ContainsKey(source);
	}
}
