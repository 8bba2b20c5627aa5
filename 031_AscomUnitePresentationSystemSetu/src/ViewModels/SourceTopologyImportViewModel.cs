/*
 * Drives a screen that imports source organizations and their nested locations from an integration
 * module into the local organization tree. Module selection events set the shared module field,
 * and RefreshModule registers a map owner for the module's kind. RefreshStatus then uses the
 * module's state and faults to decide whether to load data. RefreshData fetches the source
 * organizations, and RefreshMapData marks those already mapped. Publish/subscribe notifications
 * about module state and faults re-run RefreshStatus on the dispatcher. AddToUniteAdminCommand is
 * gated by OkToAddToUniteAdmin, which also sets the feedback shown beside the organization list;
 * on success AddToUniteAdmin clears the selection and re-marks the mappings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.DataCache.Caches;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Events;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Events;
using Prism.Regions;
using Task = System.Threading.Tasks.Task;
using SiteConverter = Ascom.Unite.Presentation.Facades.Converters.SiteConverter;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
	/// <summary>
	/// The <see cref="SourceTopologyImportViewModel"/>.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class SourceTopologyImportViewModel : NavigationViewModel, INavigationAware
	{
		#region Fields
		/// <summary>
		/// Looks up localized strings by key through GetStringSafe for the instruction text and the
		/// dialog texts of the import.
		/// </summary>
		private readonly ResourceManager resourceManager = new ResourceManager(
			"Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource",
			System.Reflection.Assembly.GetExecutingAssembly());

		/// <summary>
		/// Bound list that RefreshData clears and refills. Its IsSelected flags feed
		/// IsSourceOrganizationSelected and the import command's enablement.
		/// </summary>
		private readonly ObservableCollection<SourceOrganizationUiModel> sourceOrganizations = new ObservableCollection<SourceOrganizationUiModel>();
		/// <summary>
		/// Maps of the current owner, replaced on each RefreshMapData. Each RemoteId is parsed as
		/// an int and matched against source organization and location ids.
		/// </summary>
		private readonly List<RelationalMapDataContract> maps = new List<RelationalMapDataContract>();

		/// <summary>
		/// The module whose topology is shown. While it is null, most methods return early.
		/// </summary>
		private ModuleModel module;
		private bool showSynchronizationData;
		private string synchronizationStatus;
		private SourceLocationUiModel selectedSourceLocation;
		private SourceOrganizationUiModel selectedSourceOrganization;
		private bool isBusy;
		private bool showDepartmentSelection;
		private FeedbackType organizationsFeedbackType;
		private string organizationsErrorMessage;
		private string integrationImportText;
		private ObservableCollection<OrganizationModel> selectedOrganizations;
		/// <summary>
		/// Owner returned by AddOwner for TeleCare, Telligence or EZCare. While it is null,
		/// RefreshMapData does nothing.
		/// </summary>
		private MapOwnerDataContract selectedMapOwner;
		#endregion

		#region Constructors
		/// <summary>
		/// Applies the last selected module before subscribing, so an instance created after a
		/// selection still starts with that module.
		/// </summary>
		[ImportingConstructor]
		public SourceTopologyImportViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastModuleSelectedEvent lastModuleSelectedEvent)
			: base(eventAggregator, regionManager)
		{
			RefreshModule(lastModuleSelectedEvent.Payload);

			// ModuleSelectedEvent replaces the module. SyncStepDoneEvent re-runs the state
			// evaluation.
			eventAggregator.GetEvent<ModuleSelectedEvent>().Subscribe(RefreshModule);
			eventAggregator.GetEvent<SyncStepDoneEvent>().Subscribe(RefreshStatus);

			// The getter creates the collection lazily, so this hooks that new instance. The
			// setter moves the handler whenever the collection is replaced.
			SelectedOrganizations.CollectionChanged += SelectedOrganizations_CollectionChanged;

			PublishSubscribeFacade.Instance.Subscribe(
				"ModuleStateUpdated E635BD46-A830-4786-8F89-4E222F94962F",
				data =>
				{
					// Parsing and the module check run on the dispatcher, the same thread that
					// assigns module elsewhere.
					Dispatcher.BeginInvoke(
						() =>
						{
							var notification = ModuleNotification.Parse(data);

							// Notifications for other modules, or without a state, are ignored.
							if (module == null
							    || module.Id != notification.ModuleId
							    || !notification.ModuleState.HasValue)
							{
								return;
							}

							// The notification carries only the changed state, so the module is
							// fetched again to give RefreshStatus its current State.
							SystemSetupFacade.Instance.GetModule(module.Id, module.Site).ContinueWith(task =>
								{
									// A failed or cancelled fetch keeps the old module and skips
									// the status update.
									if (task.IsFaulted || task.IsCanceled)
									{
										return;
									}

									// This continuation has no scheduler, so the assignment is
									// marshalled back to the dispatcher.
									Dispatcher.BeginInvoke(() =>
										{
											module = task.Result;
											RefreshStatus(0);
										});
								});
						});
				});

			// Added and deleted faults only trigger RefreshStatus, which queries the module's
			// faults itself.
			PublishSubscribeFacade.Instance.Subscribe(
				"ModuleFaultAdded 6A1DBD65-69EE-44D0-A7DB-755F7D68BC1B",
				data =>
				{
					Dispatcher.BeginInvoke(() =>
						{
							var notification = ModuleFaultNotification.Parse(data);

							if (module == null || module.Id != notification.ModuleId)
							{
								return;
							}

							RefreshStatus(0);
						});
				});

			PublishSubscribeFacade.Instance.Subscribe(
				"ModuleFaultsDeleted 8026A814-ADDF-40F1-A737-2C119266F906",
				data =>
				{
					Dispatcher.BeginInvoke(() =>
						{
							var notification = ModuleFaultNotification.Parse(data);

							if (module == null || module.Id != notification.ModuleId)
							{
								return;
							}

							RefreshStatus(0);
						});
				});

			// OkToAddToUniteAdmin is re-queried whenever source selection, target selection or
			// activated organizations change.
			AddToUniteAdminCommand = new Prism.Commands.DelegateCommand(AddToUniteAdmin, OkToAddToUniteAdmin);

			// Runs after RefreshModule, so module already holds the last selection. Without a
			// module or site, it only clears ActivatedOrganizations.
			GetOrganizations();
		}
		#endregion

		#region Properties

		/// <summary>
		/// Local organizations offered as import targets, filled by GetOrganizations.
		/// </summary>
		public ObservableCollection<OrganizationModel> ActivatedOrganizations { get; private set; } = new ObservableCollection<OrganizationModel>();

		public ObservableCollection<OrganizationModel> SelectedOrganizations
		{
			get
			{
				return selectedOrganizations ?? (selectedOrganizations = new ObservableCollection<OrganizationModel>());
			}

			set
			{
				if (selectedOrganizations != null)
				{
					selectedOrganizations.CollectionChanged -= SelectedOrganizations_CollectionChanged;
				}

				selectedOrganizations = value;

				if (selectedOrganizations != null)
				{
					selectedOrganizations.CollectionChanged += SelectedOrganizations_CollectionChanged;
				}

				OnPropertyChanged(() => SelectedOrganizations);
			}
		}

		public bool ShowSynchronizationData
		{
			get
			{
				return showSynchronizationData;
			}

			set
			{
				showSynchronizationData = value;
				OnPropertyChanged(() => ShowSynchronizationData);
			}
		}

		public string SynchronizationStatus
		{
			get
			{
				return synchronizationStatus;
			}

			set
			{
				synchronizationStatus = value;
				OnPropertyChanged(() => SynchronizationStatus);
			}
		}

		public bool IsBusy
		{
			get
			{
				return isBusy;
			}

			private set
			{
				isBusy = value;
				OnPropertyChanged(() => IsBusy);
			}
		}

		public bool ShowDepartmentSelection
		{
			get
			{
				return showDepartmentSelection;
			}

			set
			{
				showDepartmentSelection = value;
				OnPropertyChanged(() => ShowDepartmentSelection);
			}
		}

		/// <summary>
		/// Either branch sets IsSelected to false on the assigned location. The setter then raises
		/// IsSourceOrganizationSelected.
		/// </summary>
		public SourceLocationUiModel SelectedSourceLocation
		{
			get
			{
				return selectedSourceLocation;
			}

			set
			{
				if (value != null)
				{
					if (value.IsMapped || value.IsAnyChildMapped)
					{
						value.IsSelected = false;
					}
					else
					{
						value.IsSelected = false;
					}
				}

				selectedSourceLocation = value;
				OnPropertyChanged(() => IsSourceOrganizationSelected);
			}
		}

		/// <summary>
		/// Assigning an organization toggles its selection, so assigning the same item again
		/// deselects it. Organizations that are mapped, or have a mapped child, are forced to
		/// unselected, which keeps them out of an import.
		/// </summary>
		public SourceOrganizationUiModel SelectedSourceOrganization
		{
			get
			{
				return selectedSourceOrganization;
			}

			set
			{
				if (value != null)
				{
					if (value.IsMapped || value.IsAnyChildMapped)
					{
						value.IsSelected = false;
					}
					else
					{
						value.IsSelected = !value.IsSelected;
					}
				}

				selectedSourceOrganization = value;
				// Selection is one of the command's conditions, so it is re-queried here.
				AddToUniteAdminCommand.RaiseCanExecuteChanged();
				OnPropertyChanged(() => IsSourceOrganizationSelected);
			}
		}

		/// <summary>
		/// Read-only for the view. OkToAddToUniteAdmin and RefreshModule write the field directly
		/// and raise the notification themselves.
		/// </summary>
		public FeedbackType OrganizationsFeedbackType
		{
			get
			{
				return organizationsFeedbackType;
			}
		}

		public string OrganizationsErrorMessage
		{
			get
			{
				return organizationsErrorMessage;
			}
		}

		public string IntegrationImportText
		{
			get
			{
				return integrationImportText;
			}

			set
			{
				integrationImportText = value;
				OnPropertyChanged(() => IntegrationImportText);
			}
		}

		public ObservableCollection<SourceOrganizationUiModel> SourceOrganizations
		{
			get
			{
				return sourceOrganizations;
			}
		}

		public bool IsSourceOrganizationSelected
		{
			get
			{
				// Example: with one of three source organizations selected, this returns true.
				return sourceOrganizations.Any(a => a.IsSelected);
			}
		}

		public Prism.Commands.DelegateCommand AddToUniteAdminCommand { get; private set; }
		#endregion

		#region Methods

		public new void OnNavigatedTo(NavigationContext navigationContext)
		{
			var x = IsNavigationTarget(navigationContext);
		}

		public new bool IsNavigationTarget(NavigationContext navigationContext)
		{
			// Only the exact string "SourceTopologyImport" matches; a URI with appended parameters
			// returns false.
			return navigationContext.Uri.OriginalString == "SourceTopologyImport";
		}

		public new void OnNavigatedFrom(NavigationContext navigationContext)
		{
		}

		/// <summary>
		/// Resets the feedback and stores the module. For TeleCare, Telligence and EZCare it
		/// registers an owner under a fixed name, then runs RefreshStatus on the UI context once a
		/// non-null owner returns. A null module goes straight to RefreshStatus, which clears the
		/// status text.
		/// </summary>
		public void RefreshModule(ModuleModel obj)
		{
			organizationsFeedbackType = FeedbackType.Unknown;
			OnPropertyChanged(() => OrganizationsFeedbackType);

			module = obj;

			if (module != null)
			{
				// The department picker appears only for TeleCare, matching the TeleCare branches
				// in OkToAddToUniteAdmin and AddToUniteAdmin.
				ShowDepartmentSelection = (module.Kind == ModuleKind.TeleCare);

				if (module.Kind == ModuleKind.TeleCare)
				{
					RelationalMappingFacade.Instance.AddOwner("TELECAREINTEGRATED")
						.ContinueWith(
							task =>
							{
								if (task.Result != null)
								{
									selectedMapOwner = task.Result;
									RefreshStatus(0);
								}
							},
							System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
				}
				else if (module.Kind == ModuleKind.Telligence)
				{
					RelationalMappingFacade.Instance.AddOwner("TELLIGENCE")
						.ContinueWith(
							task =>
							{
								if (task.Result != null)
								{
									selectedMapOwner = task.Result;
									RefreshStatus(0);
								}
							},
							System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
				}
				else if (module.Kind == ModuleKind.EZCare)
				{
					RelationalMappingFacade.Instance.AddOwner("EZCARE")
						.ContinueWith(
							task =>
							{
								if (task.Result != null)
								{
									selectedMapOwner = task.Result;
									RefreshStatus(0);
								}
							},
							System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
				}
			}
			else
			{
				RefreshStatus(0);
			}
		}

		/// <summary>
		/// The int parameter is not read; it lets the method act as the SyncStepDoneEvent handler.
		/// The status text is cleared first, so states not listed leave it empty.
		/// </summary>
		public void RefreshStatus(int dummy)
		{
			SynchronizationStatus = string.Empty;

			if (module == null)
			{
				return;
			}

			switch (module.State)
			{
				// FirstSync and Syncing hide the data and show progress text.
				case ModuleStateKind.FirstSync:
					ShowSynchronizationData = false;
					SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_InitializingSynchronization;
					break;

				case ModuleStateKind.Syncing:
					ShowSynchronizationData = false;
					SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_SynchronizationInProgress;
					break;

				// For these three states the faults are queried. Any fault shows the failed
				// status; none shows the data and loads it.
				case ModuleStateKind.Synced:
				case ModuleStateKind.Pending:
				case ModuleStateKind.Faulted:
					// Faulted hides the data at once, while Synced and Pending keep the current
					// visibility until the fault query returns.
					if (module.State == ModuleStateKind.Faulted)
					{
						ShowSynchronizationData = false;
					}

					SystemSetupFacade.Instance.GetModuleFaults(module)
						.ContinueWith(
							task =>
							{
								// If the fault query fails, visibility and status stay as set
								// above.
								if (task.IsCompleted && !task.IsFaulted)
								{
									if (task.Result.Any())
									{
										ShowSynchronizationData = false;
										SynchronizationStatus = LocalizationResource.Infrastructure_Synchronization_SynchronizationFailed;
									}
									else
									{
										ShowSynchronizationData = true;
										RefreshData();
									}
								}
							},
							System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Source organizations must be replaced before RefreshMapData runs, because the marking
		/// walks the new items. If the fetch fails, the old list stays.
		/// </summary>
		public void RefreshData()
		{
			if (module == null)
				return;

			IsBusy = true;

			SetIntegrationImportInstructionsText();

			SourceTopologyFacade.Instance.GetSourceOrganizationsByModule(module.Id)
				.ContinueWith(task =>
				{
					// Busy is cleared on both outcomes; RefreshMapData may set it again right
					// after.
					Dispatcher.BeginInvoke(() => { IsBusy = false; });

					if (!task.IsFaulted)
					{
						sourceOrganizations.Clear();
						sourceOrganizations.AddRange(task.Result.Select(a => SourceOrganizationConverter.Convert(a)));

						RefreshMapData();
					}
				},
				System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Splits the owner's maps by Kind into organization ids and location ids. Example: a
		/// RemoteOrganizationToLocalLocation map with RemoteId "7" marks the location with Id 7
		/// wherever it is nested.
		/// </summary>
		private void RefreshMapData()
		{
			if (selectedMapOwner == null)
			{
				return;
			}

			IsBusy = true;

			RelationalMappingFacade.Instance.GetMapsByOwner(selectedMapOwner.Id)
				.ContinueWith(task =>
				{
					Dispatcher.BeginInvoke(() => { IsBusy = false; });

					if (!task.IsFaulted)
					{
						maps.Clear();
						maps.AddRange(task.Result.Maps);

						var organizations = maps.Where(a => a.Kind == MapKind.RemoteOrganizationToLocalOrganization).Select(a => int.Parse(a.RemoteId)).ToList();
						var locations = maps.Where(a => a.Kind == MapKind.RemoteOrganizationToLocalLocation).Select(a => int.Parse(a.RemoteId)).ToList();

						foreach (var sourceOrganization in sourceOrganizations)
						{
							MarkLocationsMapped(sourceOrganization.Locations, locations);
							// Runs after the locations are marked, so IsAnyChildMapped is read
							// after the children have been updated.
							sourceOrganization.IsMapped = organizations.Contains(sourceOrganization.Id) || sourceOrganization.IsAnyChildMapped;
						}
					}
				},
				System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Recurses into the children before setting each parent, so the parent's IsAnyChildMapped
		/// check runs after its descendants are updated.
		/// </summary>
		private void MarkLocationsMapped(IEnumerable<SourceLocationUiModel> locations, List<int> mappedLocationIds)
		{
			foreach (var location in locations)
			{
				MarkLocationsMapped(location.Locations, mappedLocationIds);
				location.IsMapped = mappedLocationIds.Contains(location.Id) || location.IsAnyChildMapped;
			}
		}

		/// <summary>
		/// Only TeleCare and Telligence have instruction text; for other kinds the previous text
		/// stays. Reads module.Kind, so it relies on callers having checked for null.
		/// </summary>
		private void SetIntegrationImportInstructionsText()
		{
			if (module.Kind == ModuleKind.TeleCare)
			{
				IntegrationImportText = resourceManager.GetStringSafe("SourceTopologyImport_TeleCare_Location_Import_Statement");
			}
			else if (module.Kind == ModuleKind.Telligence)
			{
				IntegrationImportText = resourceManager.GetStringSafe("SourceTopologyImport_Telligence_Location_Import_Statement");
			}
		}

		/// <summary>
		/// Returns false quietly when there is no module, no site, no selected source, or, for
		/// TeleCare, no chosen target. Shows an error when TeleCare has no department among the
		/// activated organizations, or when any selected organization is already mapped. Example:
		/// TeleCare with one unmapped selection, a department available and one chosen target
		/// returns true with Unknown feedback.
		/// </summary>
		private bool OkToAddToUniteAdmin()
		{
			var okToAdd = true;

			if (module == null ||
				module.Site == null ||
				!sourceOrganizations.Any(a => a.IsSelected)) // Prevent flickering and/or popping when deselecting all organizations
			{
				organizationsFeedbackType = FeedbackType.Unknown;
				OnPropertyChanged(() => OrganizationsFeedbackType);
				return false;
			}

			if (module.Kind == ModuleKind.TeleCare)
			{
				if (!ActivatedOrganizations.Any(o => o.Kind == OrganizationKindModel.Department))
				{
					// Execution continues, so the mapped-selection check can overwrite this
					// message; the last failing check's message is the one shown.
					organizationsErrorMessage = LocalizationResource.SourceTopologyImport_All_Departments_Have_Units;
					okToAdd = false;
				}
				else if (!SelectedOrganizations.Any())
				{
					organizationsFeedbackType = FeedbackType.Unknown;
					OnPropertyChanged(() => OrganizationsFeedbackType);
					return false;
				}
			}

			if (sourceOrganizations.Any(org => org.IsSelected && (org.IsMapped || org.IsAnyChildMapped)))
			{
				organizationsErrorMessage = LocalizationResource.SourceTopologyImport_Organization_Contains_Imported_Locations_Warning;
				okToAdd = false;
			}

			organizationsFeedbackType = okToAdd ? FeedbackType.Unknown : FeedbackType.Error;

			OnPropertyChanged(() => OrganizationsFeedbackType);
			OnPropertyChanged(() => OrganizationsErrorMessage);

			return okToAdd;
		}

		/// <summary>
		/// Counts undefined locations across the full hierarchy of every selected organization.
		/// Example: if two selected organizations hold one and two undefined nested locations, 3 is
		/// formatted into the warning and nothing is sent.
		/// </summary>
		private void AddToUniteAdmin()
		{
			var toAdd = sourceOrganizations.Where(a => a.IsSelected).ToList();
			var countUndefinedLocations = toAdd
				.SelectMany(o => o.Locations)
				.SelectMany(l => l.FlattenHierarchy(l2 => l2.Locations))
				.Where(l => l.Type == SourceLocationTypeDataContract.Undefined)
				.Count();

			if (countUndefinedLocations > 0)
			{
				// The text and title go to the dialog as ToString method groups, not as strings.
				var warningMessage = string.Format(resourceManager.GetStringSafe("SourceTopologyImport_Generic_Locations_Warning_Statement"), countUndefinedLocations);
				SourceTopologyFacade.Instance.ShowModalDialog(
					warningMessage.ToString,
					resourceManager.GetStringSafe("SourceTopologyImport_Generic_Locations_Warning_Title").ToString,
					ModalDialogIconType.Warning, null, true);
				return;
			}

			// Set only after the warning check, so the warning path never leaves the view busy.
			IsBusy = true;

			if (module.Kind == ModuleKind.TeleCare)
			{
				// TeleCare imports into the first chosen department.
				SourceTopologyFacade.Instance.ImportSourceOrganizationToDepartment(
					toAdd.Select(a => a.Id),
					SelectedOrganizations.First().Id,
					SiteConverter.Convert(module.Site))
					.ContinueWith(
						task =>
						{
							HandleImportTask(task, toAdd);
						},
						System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
			}
			else if (module.Kind == ModuleKind.Telligence || module.Kind == ModuleKind.EZCare)
			{
				SourceTopologyFacade.Instance.ImportSourceOrganization(
					toAdd.Select(a => a.Id),
					SiteConverter.Convert(module.Site))
					.ContinueWith(
						task =>
						{
							HandleImportTask(task, toAdd);
						},
						System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
			}

			SetIntegrationImportInstructionsText();
		}

		/// <summary>
		/// A fault reporting undefined locations shows their count; any other fault shows the
		/// generic dialog. On success, the imported organizations are unselected and the mappings
		/// are re-read, which marks them as mapped.
		/// </summary>
		private void HandleImportTask(Task task, List<SourceOrganizationUiModel> toAdd)
		{
			if (task.IsFaulted)
			{
				if (task.Exception.InnerException is FaultException<OrganizationHasUndefinedLocationsServiceFault>)
				{
					var fault = task.Exception.InnerException as FaultException<OrganizationHasUndefinedLocationsServiceFault>;
					var number = fault.Detail.NumberOfUndefinedLocations;
					var errorMessage = string.Format(resourceManager.GetStringSafe("SourceTopologyImport_Generic_Locations_Error_Statement"), number);
					SourceTopologyFacade.Instance.ShowModalDialog(
						errorMessage.ToString,
						resourceManager.GetStringSafe("SourceTopologyImport_Generic_Locations_Error_Title").ToString,
						ModalDialogIconType.Error, null, true);
				}
				else
				{
					SourceTopologyFacade.Instance.ShowUnknownErrorModalDialog(nameof(SourceTopologyFacade.Instance.ImportSourceOrganizationToDepartment));
				}
			}
			else
			{
				toAdd.ForEach(a => a.IsSelected = false);

				RefreshMapData();
			}

			// Busy is cleared after either outcome.
			Dispatcher.BeginInvoke(() => { IsBusy = false; });
		}

		/// <summary>
		/// Detaches the Refreshed handler before the fetch and reattaches it on the dispatcher
		/// afterwards. Calls from OrganizationsRefreshed therefore keep a single subscription.
		/// </summary>
		private void GetOrganizations()
		{
			if (module != null && module.Site != null)
			{
				CacheFacade.Instance.Organizations.Refreshed -= OrganizationsRefreshed;

				CacheFacade.Instance.Organizations.GetRootNodes().ContinueWith(
					task =>
					{
						Dispatcher.BeginInvoke(
							() =>
							{
								CacheFacade.Instance.Organizations.Refreshed += OrganizationsRefreshed;

								ActivatedOrganizations.Clear();
								// Flattens the whole tree but drops departments that have child
								// organizations. Example: a department with two children is
								// excluded, while a childless department stays selectable.
								ActivatedOrganizations.AddRange(
									task.Result.SelectMany(
											item => item.FlattenHierarchy(model => model.Organizations))
										.Where(o => !(o.Kind == OrganizationKindModel.Department
														&& o.Organizations.Any())));

								// Drops chosen targets that are no longer activated, so the
								// TeleCare import never uses a stale department.
								SelectedOrganizations.RemoveWhere(o => !ActivatedOrganizations.Any(a => o.Id == a.Id));

								AddToUniteAdminCommand.RaiseCanExecuteChanged();

								RefreshMapData();
							});
					},
					System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
			}
			else
			{
				ActivatedOrganizations.Clear();
				AddToUniteAdminCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// A cache refresh reloads the targets and re-marks the mappings.
		/// </summary>
		private void OrganizationsRefreshed(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
		{
			GetOrganizations();
		}

		private void SelectedOrganizations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Additions of OrganizationExModel items, removals and resets re-query the command.
			if ((e.Action is System.Collections.Specialized.NotifyCollectionChangedAction.Add
				&& e.NewItems[0] is OrganizationExModel)
				|| e.Action is System.Collections.Specialized.NotifyCollectionChangedAction.Remove
				|| e.Action is System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
			{
				AddToUniteAdminCommand.RaiseCanExecuteChanged();
			}
		}
		#endregion
	}
}
