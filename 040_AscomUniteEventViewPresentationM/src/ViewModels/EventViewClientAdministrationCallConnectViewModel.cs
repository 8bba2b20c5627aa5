/*
 * Exposes the call-connect settings of the client currently selected in the parent administration
 * view model for binding. It lets the user switch call connect on or off, choose between a dynamic
 * caller and a fixed caller, and search users to pick the fixed caller. All state is read from and
 * written into the selected client's Settings object, so setters do nothing when no client is
 * selected. After a change they mark the parent client as modified and refresh its save command.
 * CanSave combines the validity flags, and a fixed caller id given to the constructor is resolved
 * into a display user in the background.
 */
using Ascom.Unite.EventView.Presentation.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

namespace Ascom.Unite.EventView.Presentation.Module.ViewModels
{
	public class EventViewClientAdministrationCallConnectViewModel : BindableBase
	{
		private readonly EventViewClientAdministrationViewModel parent;
		private readonly ResourceManager resourceManager;
		private AlternativeUserViewModel? selectedSearchResult;
		private string? searchInput;
		private AlternativeUserViewModel? alternativeUser;

		public ObservableCollection<AlternativeUserViewModel> SearchResult { get; } = new ObservableCollection<AlternativeUserViewModel>();

		public EventViewClientAdministrationCallConnectViewModel(
			EventViewClientAdministrationViewModel parent,
			ResourceManager resourceManager,
			int? fixedCallConnectCallerUserId = null
		)
		{
			this.parent = parent;
			this.resourceManager = resourceManager;
			// Validity depends on the client's Activated flag, so parent change notifications are
			// relayed as validity changes.
			this.parent.PropertyChanged += new PropertyChangedEventHandler(this.OnParentPropertyChanged);

			this.SearchByNumberCommand = new DelegateCommand<FilterAsyncParameters>(this.FilterCallConnectCaller);
			this.ResetFixedCallerCommand = new DelegateCommand(
				() =>
				{
					// Storing 0 rather than null keeps fixed mode on while clearing the chosen
					// user, so HasSetFixedCaller turns false and this command disables itself.
					this.Settings!.FixedCallConnectCallerUserId = 0;
					this.AlternativeUser = null;
					this.parent.ActiveClientHasBeenModified = true;
					this.parent.SaveCommand.RaiseCanExecuteChanged();
					this.ResetFixedCallerCommand.RaiseCanExecuteChanged();
					this.SearchInput = null;
					this.OnPropertyChanged(() => this.HasSetFixedCaller);
					this.OnPropertyChanged(() => this.ShowSearchWatermark);
					this.OnPropertyChanged(() => this.IsFixedCallerValid);
				},
				() => this.HasSettings && this.Settings!.FixedCallConnectCallerUserId != null && this.Settings!.FixedCallConnectCallerUserId != 0
			);

			// The lookup runs only when the selected client is already in fixed mode, and it is
			// not awaited, so AlternativeUser is filled in later.
			if (this.IsFixedCaller && fixedCallConnectCallerUserId != null)
			{
#pragma warning disable AsyncFixer03 // Avoid fire & forget async void methods
				_ = this.LookupSetFixedCaller(fixedCallConnectCallerUserId.Value);
#pragma warning restore AsyncFixer03 // Avoid fire & forget async void methods
			}
		}

		public DelegateCommand<FilterAsyncParameters> SearchByNumberCommand { get; }

		public DelegateCommand ResetFixedCallerCommand { get; }

		public string? SearchInput
		{
			get => this.searchInput;
			set
			{
				// The equality check stops repeated notifications when the bound text is written
				// back unchanged.
				if (this.searchInput == value)
				{
					return;
				}

				this.searchInput = value;
				this.OnPropertyChanged(() => this.SearchInput);
				this.OnPropertyChanged(() => this.ShowSearchWatermark);
			}
		}

		/// <summary>
		/// FixedCallConnectCallerUserId encodes the mode: null means dynamic caller, 0 means fixed
		/// mode with no user chosen, and any other value is the chosen user's id.
		/// </summary>
		public bool IsFixedCaller
		{
			get => this.HasSettings && this.Settings!.FixedCallConnectCallerUserId != null;
			set
			{
				// Returns early when no client is selected or when the stored mode already matches
				// the requested one.
				if (!this.HasSettings || (this.Settings!.FixedCallConnectCallerUserId != null) == value)
				{
					return;
				}

				// Switching to fixed stores 0 (no user yet), and switching back stores null, which
				// discards any chosen user.
				this.Settings!.FixedCallConnectCallerUserId = value ? 0 : null;
				this.SearchInput = string.Empty;
				this.OnPropertyChanged(() => this.IsFixedCaller);
				this.OnPropertyChanged(() => this.IsFixedCallerValid);
				this.OnPropertyChanged(() => this.IsDynamicCaller);
				this.OnPropertyChanged(() => this.HasSetFixedCaller);
				this.OnPropertyChanged(() => this.ShowSearchWatermark);
				this.parent.SaveCommand.RaiseCanExecuteChanged();
				this.ResetFixedCallerCommand.RaiseCanExecuteChanged();
				this.parent.ActiveClientHasBeenModified = true;
			}
		}

		/// <summary>
		/// Being the exact inverse, this lets a radio pair route both buttons through the one
		/// IsFixedCaller setter.
		/// </summary>
		public bool IsDynamicCaller
		{
			get => !this.IsFixedCaller;
			set => this.IsFixedCaller = !value;
		}

		public AlternativeUserViewModel? SelectedSearchResult
		{
			get => this.selectedSearchResult;
			set
			{
				if (!this.HasSettings || this.selectedSearchResult == value)
				{
					return;
				}

				this.selectedSearchResult = value;
				if (this.IsFixedCaller)
				{
					// Clearing the selection in fixed mode stores 0, not null, so fixed mode stays
					// on; in dynamic mode the selection only changes the displayed user.
					this.Settings!.FixedCallConnectCallerUserId = this.selectedSearchResult?.UserId ?? 0;
				}
				this.AlternativeUser = value;
				this.OnPropertyChanged(() => this.HasSetFixedCaller);
				this.parent.ActiveClientHasBeenModified = true;
				this.parent.SaveCommand.RaiseCanExecuteChanged();
				this.ResetFixedCallerCommand.RaiseCanExecuteChanged();
				this.OnPropertyChanged(() => this.ShowSearchWatermark);
			}
		}

		public AlternativeUserViewModel? AlternativeUser
		{
			get => this.alternativeUser;
			set
			{
				this.alternativeUser = value;
				this.OnPropertyChanged(() => this.AlternativeUser);
			}
		}

		/// <summary>
		/// This is false only for an activated client in fixed mode with no user chosen, for
		/// example an activated client whose stored id is 0, and that blocks CanSave.
		/// </summary>
		public bool IsFixedCallerValid => !this.HasSettings || !this.parent.SelectedEventViewClient!.Activated || this.IsDynamicCaller || this.HasSetFixedCaller;

		/// <summary>
		/// Enabling call connect on an activated client is valid only when the global
		/// CallConnectServiceUrl is not blank.
		/// </summary>
		public bool IsEnableCallConnectValid => !this.HasSettings || !this.parent.SelectedEventViewClient!.Activated || !this.EnableCallConnect || !string.IsNullOrWhiteSpace(this.parent.GlobalSettings.CallConnectServiceUrl);

		public bool HasSetFixedCaller => this.IsFixedCaller && this.Settings!.FixedCallConnectCallerUserId != null && this.Settings!.FixedCallConnectCallerUserId != 0;

		/// <summary>
		/// The watermark shows only while the search box is empty and no fixed user is stored (id
		/// null or 0).
		/// </summary>
		public bool ShowSearchWatermark => !string.IsNullOrEmpty(this.SearchInput)
										   ? false
										   : !this.HasSettings || (this.Settings!.FixedCallConnectCallerUserId == 0 || this.Settings!.FixedCallConnectCallerUserId == null);

		public bool EnableCallConnect
		{
			get => this.HasSettings && this.Settings!.EnableCallConnect;
			set
			{
				if (!this.HasSettings)
				{
					return;
				}

				// Turning call connect off while in fixed mode first forces dynamic mode, which
				// nulls the stored caller id.
				if (this.Settings!.EnableCallConnect != value &&
					!value &&
					this.IsFixedCaller)
				{
					this.IsDynamicCaller = true;
				}

				this.Settings!.EnableCallConnect = value;
				this.OnPropertyChanged(() => this.EnableCallConnect);
				this.OnPropertyChanged(() => this.IsEnableCallConnectValid);
				this.OnPropertyChanged(() => this.IsFixedCallerValid);
				this.OnPropertyChanged(() => this.ShowSearchWatermark);
				this.OnPropertyChanged(() => this.HasSetFixedCaller);
				this.parent.ActiveClientHasBeenModified = true;
				this.parent.SaveCommand.RaiseCanExecuteChanged();
			}
		}

		public bool CanSave => this.IsFixedCallerValid && this.IsEnableCallConnectValid;

		private EventViewClientSettingsModel? Settings => this.parent.SelectedEventViewClient?.Settings;

		private bool HasSettings => this.Settings != null;

		private void OnParentPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Activated")
			{
				this.OnPropertyChanged(() => this.IsFixedCallerValid);
				this.OnPropertyChanged(() => this.IsEnableCallConnectValid);
			}
		}

		/// <summary>
		/// This is async void because it backs a command, so every failure is caught here and
		/// passed to the parent's exception handler. The busy state is keyed by this method's name
		/// and is released in finally.
		/// </summary>
		private async void FilterCallConnectCaller(FilterAsyncParameters? param = null)
		{
			try
			{
				this.parent.BusyWaiter.SetBusyState(nameof(this.FilterCallConnectCaller), true);
				// The same criteria are matched against first name, last name and call id at once.
				var filter = $"firstname:{param!.FilterCriteria} lastname:{param.FilterCriteria} callid:{param.FilterCriteria}";
				var response = await UserFacade.Instance.SearchUsers(filter, SearchStateModel.Empty(30), null);
				// Old results are cleared only after the awaited search returns, so they stay
				// visible while it runs and are kept if it throws.
				this.SearchResult.Clear();
				// Hits are reduced to one per user Id, and users without a call id are dropped.
				// For example, two hits with Id 5 yield a single entry.
				var users = response.Item1.GroupBy(sr => sr.Id)
									 .Select(group => group.First())
									 .Where(u => !string.IsNullOrEmpty(u.CallId))
									 .Select(u => new AlternativeUserViewModel
									 {
										 CallId = u.CallId,
										 FirstName = u.FirstName,
										 LastName = u.LastName,
										 UserId = u.Id
									 });
				this.SearchResult.AddRange(users.ToList());
			}
			catch (Exception ex)
			{
				this.parent.HandleException(ex);
			}
			finally
			{
				this.parent.BusyWaiter.SetBusyState(nameof(this.FilterCallConnectCaller), false);
			}

			param?.FilterComplete();
		}

		/// <summary>
		/// This turns a stored caller id into a display user. The finally block writes the id back
		/// and raises notifications even when the lookup fails, so fixed mode and the id survive a
		/// failed lookup.
		/// </summary>
		private async Task LookupSetFixedCaller(int fixedCallConnectCallerUserId)
		{
			try
			{
				this.parent.BusyWaiter.SetBusyState(nameof(this.LookupSetFixedCaller), true);
				var user = await UserFacade.Instance.GetUser(fixedCallConnectCallerUserId, null, null);
				this.AlternativeUser = new AlternativeUserViewModel
				{
					CallId = user.CallId,
					FirstName = user.FirstName,
					LastName = user.LastName,
					UserId = user.Id
				};
			}
			catch (Exception ex)
			{
				this.parent.HandleException(ex);
			}
			finally
			{
				this.Settings!.FixedCallConnectCallerUserId = fixedCallConnectCallerUserId;
				this.OnPropertyChanged(() => this.IsFixedCaller);
				this.OnPropertyChanged(() => this.HasSetFixedCaller);
				this.ResetFixedCallerCommand.RaiseCanExecuteChanged();
				this.parent.BusyWaiter.SetBusyState(nameof(this.LookupSetFixedCaller), false);
			}
		}

		/// <summary>
		/// One search result row, also used as the displayed fixed caller.
		/// </summary>
		public class AlternativeUserViewModel
		{
			public int UserId { set; get; }

			public string? FirstName { set; get; }

			public string? LastName { set; get; }

			public string? CallId { set; get; }

			/// <summary>
			/// Null parts concatenate as empty strings, so a null first name, last name "Ng" and
			/// call id "12" give " Ng (12)".
			/// </summary>
			public string NameAndNumber => this.FirstName + " " + this.LastName + " (" + this.CallId + ")";

			/// <summary>
			/// A 40-character label becomes its first 31 characters plus "...", which is 34
			/// characters; a label of exactly 35 characters is kept whole.
			/// </summary>
			public string NameAndNumberTruncated => this.NameAndNumber?.Length > 35
													? this.NameAndNumber.Substring(0, 31) + "..."
													: this.NameAndNumber;
		}
	}
}
