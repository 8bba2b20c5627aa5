/*
 * Holds the infrastructure view model's bindable state for the selected module, Active Directory
 * entries, categories and module roles, and handles a change of selected module. Most setters
 * store a backing field and raise change notification. Several also notify derived properties and
 * re-query command CanExecute, so bindings and buttons follow the new state.
 * OnSelectedModuleChanged clears the capability, edit flags, categories and synchronization
 * counts, then fetches the new module's capability asynchronously and navigates the
 * synchronization and module-information regions. Active Directory sync notifications pass through
 * ParseActiveDirectorySummary, which updates the group, action list and counts.
 */
using Ascom.Unite.Presentation.Commands;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.Views;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Contracts.Commands;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Presentation.Controls.ApplicationSettings;
using Ascom.Unite.UtilityLibrary;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Ascom.Unite.Presentation.Common;
using System.ComponentModel.Composition;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
	public partial class InfrastructureViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
	{
		/// <summary>
		/// Users reported as imported; ParseActiveDirectorySummary sets it to the notification's
		/// TotalCount for the user-imported topic and to 0 for every other topic.
		/// </summary>
		public int ActiveDirectoryNumberOfUsersAddedToUniteAdmin
		{
			get => activeDirectoryNumberOfUsersAddedToUniteAdmin;
			set
			{
				activeDirectoryNumberOfUsersAddedToUniteAdmin = value;
				OnPropertyChanged(() => ActiveDirectoryNumberOfUsersAddedToUniteAdmin);
			}
		}

		/// <summary>
		/// Distinct group actions seen for the current group; cleared when the group name changes
		/// or a batch file import starts.
		/// </summary>
		public ObservableCollection<string> ActiveDirectoryActionList
		{
			get => activeDirectoryActionList;
			set
			{
				activeDirectoryActionList = value;
				OnPropertyChanged(() => ActiveDirectoryActionList);
			}
		}

		/// <summary>
		/// Acts only on a real change (object.Equals also handles null on either side). Every
		/// property computed from the capability is re-notified, and the synchronize and
		/// edit-enable commands re-query CanExecute. Setting null in OnSelectedModuleChanged resets
		/// all of them at once.
		/// </summary>
		public CapabilityModel SelectedModuleCapability
		{
			get => this.selectedModuleCapability;
			set
			{
				if (!object.Equals(this.selectedModuleCapability, value))
				{
					this.selectedModuleCapability = value;
					this.OnPropertyChanged(() => this.SelectedModuleCapability);
					this.OnPropertyChanged(() => this.InvalidModuleKey);
					this.OnPropertyChanged(() => this.SelectedModuleHasNumberPlanCapabilityAndIsNotSystemsCore);
					this.OnPropertyChanged(() => this.CategoriesShowReadOnly);
					this.OnPropertyChanged(() => this.CategoriesCanBeEdited);
					this.OnPropertyChanged(() => this.SelectedModuleHasNumberPlanCapability);
					this.SynchronizeCommand.RaiseCanExecuteChanged();
					this.ModuleEnableEditPrefixCommand.RaiseCanExecuteChanged();
					this.ModuleEnableEditForwardingAddressCommand.RaiseCanExecuteChanged();
					this.ModuleEnableEditOperatingModeCommand.RaiseCanExecuteChanged();
				}
			}
		}

		/// <summary>
		/// A platform server key counts as invalid only if ValidModuleKey is false and the key is
		/// not the literal "0". For example, ModuleKey "0" with ValidModuleKey false gives false.
		/// </summary>
		public bool InvalidModuleKey =>
			SelectedModuleCapability is not null &&
			SelectedModuleCapability.ModuleInformation.ModuleKind == ModuleKind.UnitePlatformServer &&
			!SelectedModuleCapability.Unite.ValidModuleKey &&
			SelectedModuleCapability.Unite.ModuleKey != "0";

		public bool SelectedModuleHasNumberPlanCapability => SelectedModuleCapability is { } && SelectedModuleCapability.Api.NumberPlan.Any();

		/// <summary>
		/// Takes the kind from SelectedModule, not from the capability's ModuleInformation as
		/// InvalidModuleKey does.
		/// </summary>
		public bool SelectedModuleHasNumberPlanCapabilityAndIsNotSystemsCore =>
			SelectedModuleHasNumberPlanCapability &&
			SelectedModule?.Kind != ModuleKind.UnitePlatformServer;

		public bool SelectedModuleIsPlatformServer => SelectedModule?.Kind == ModuleKind.UnitePlatformServer;

		/// <summary>
		/// A module selection takes priority over an Active Directory selection; with neither
		/// selected the image is null.
		/// </summary>
		public BitmapImage SelectedModuleImage
		{
			get
			{
				if(this.SelectedModule is not null)
				{
					switch (this.SelectedModule.Kind)
					{
						// The CIM, application and platform server kinds share the server icon;
						// every other kind gets the generic module image.
						case ModuleKind.CimServer:
						case ModuleKind.ApplicationServer:
						case ModuleKind.UnitePlatformServer:
						{
							return ResourceHelper.GetBitmap(new Uri(ResourcesImagesModulesServer32Png, UriKind.RelativeOrAbsolute), "Ascom.Unite.Presentation.SystemSetup.WPF");
						}

						default:
						{
							return ResourceHelper.GetBitmap(new Uri(ResourcesImagesModulesImage32Png, UriKind.RelativeOrAbsolute), "Ascom.Unite.Presentation.SystemSetup.WPF");
						}
					}
				}
				else if (this.SelectedActiveDirectory is not null)
				{
					// An Active Directory entry with no module selected also uses the server icon.
					return ResourceHelper.GetBitmap(new Uri(ResourcesImagesModulesServer32Png, UriKind.RelativeOrAbsolute), "Ascom.Unite.Presentation.SystemSetup.WPF");
				}
				else
				{
					return null;
				}
			}
		}

		public bool ModuleIsEditingUri
		{
			get => moduleIsEditingUri;
			set
			{
				// The equality guard skips notification and the CanExecute re-query when the flag
				// is unchanged.
				if (moduleIsEditingUri != value)
				{
					moduleIsEditingUri = value;
					OnPropertyChanged(() => ModuleIsEditingUri);
					ModuleUpdateUriCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public string ModuleNewUri
		{
			get => moduleNewUri;
			set
			{
				moduleNewUri = value;
				OnPropertyChanged(() => ModuleNewUri);
			}
		}

		public bool CategoriesShowReadOnly
		{
			get
			{
				// The read-only view shows only when categories exist and editing is not allowed.
				// With no categories, both this and editing can be false.
				return categories.Count > 0 && !CategoriesCanBeEdited;
			}
		}

		public bool CategoriesCanBeEdited
		{
			get
			{
				// Editing needs an API interface entry whose Version equals
				// CategoriesCanBeEditedApiVersion; a null capability, Api or Interface gives
				// false.
				return (SelectedModuleCapability is not null && SelectedModuleCapability.Api is not null && SelectedModuleCapability.Api.Interface is not null && SelectedModuleCapability.Api.Interface.Any((item) => item.Version == CategoriesCanBeEditedApiVersion));
			}
		}

		public ObservableCollection<CategoryWithInUseIndicationNewModel> Categories => this.categories;

		public List<CategoryWithInUseIndicationContract> CategoriesPredefined => this.categoriesPredefined;

		public CategoryContract CategoryPredefinedSelected
		{
			get => categoryPredefinedSelected;
			set
			{
				// No equality guard: assigning the same value still notifies and still runs
				// CategoryPredefinedSelectedChanged.
				categoryPredefinedSelected = value;
				OnPropertyChanged(() => CategoryPredefinedSelected);
				CategoryPredefinedSelectedChanged();
			}
		}

		public CategoryWithInUseIndicationNewModel CategoryLastSelected { get; set; }

		public ObservableCollection<ModuleUiModel> Modules => this.modules;

		public ICollectionView ModulesView => modulesViewSource.View;

		public bool ModuleOrActiveDirectorySelected => ShowModuleSummary || ShowActiveDirectorySummary;

		/// <summary>
		/// The information panel shows for a module, Active Directory entry, card or card plugin
		/// selection.
		/// </summary>
		public bool ShowModuleInformation => ShowModuleSummary || ShowActiveDirectorySummary || this.ShowCardSummary || this.SelectedCardPlugin is not null;

		public bool ShowCardSummary => this.SelectedCard is not null;

		/// <summary>
		/// Both summaries need a non-empty collection and a selection, so a stale selection over an
		/// emptied collection hides the summary.
		/// </summary>
		public bool ShowModuleSummary => Modules.Count > 0 && SelectedModule != null;

		public bool ShowActiveDirectorySummary => ActiveDirectories.Count > 0 && SelectedActiveDirectory != null;

		public ObservableCollection<ActiveDirectoryModel> ActiveDirectories => this.activeDirectories;

		public ICollectionView ActiveDirectoryView => activeDirectoriesViewSource.View;

		/// <summary>
		/// True if any entry is SCIM or has a non-empty domain; an empty collection gives false.
		/// </summary>
		public bool ShowActiveDirectoriesCard => activeDirectories.Any(ad => ad.IsSCIM || !string.IsNullOrEmpty(ad.Domain));

		/// <summary>
		/// The refresh button shows when the Active Directory card is visible or at least one
		/// module exists.
		/// </summary>
		public bool ShowRefreshButton => ShowActiveDirectoriesCard || Modules.Count > 0;

		public string ResourceString => string.Empty;

		public ObservableCollection<string> HostNames => this.hostNames;

		/// <summary>
		/// Each role checkbox shows only if the role's ModuleTypes contain the module's kind. The
		/// cast maps Kind to ModuleTypeDataContract by its numeric value.
		/// </summary>
		public bool ShowActivityLoggerModuleRole => selectedModule is not null && ModuleRoleDataContract.RoleKeys.ActivityLogger.ModuleTypes.Contains((ModuleTypeDataContract)selectedModule.Kind);

		public bool ShowFaultHandlerModuleRole => selectedModule is not null && ModuleRoleDataContract.RoleKeys.FaultHandler.ModuleTypes.Contains((ModuleTypeDataContract)selectedModule.Kind);

		public bool ShowMessageGroupModuleRole => selectedModule is not null && ModuleRoleDataContract.RoleKeys.MessageGroups.ModuleTypes.Contains((ModuleTypeDataContract)selectedModule.Kind);

		public bool ShowDeviceManagerModuleRole => selectedModule is not null && ModuleRoleDataContract.RoleKeys.DeviceManager.ModuleTypes.Contains((ModuleTypeDataContract)selectedModule.Kind);

		public bool IsActivityLogger
		{
			// The getter reads the role key from the selected module's ModuleRoles. The setter
			// stores nothing and calls the handler, so what the getter returns next depends on how
			// that handler changes ModuleRoles.
			get => selectedModule is not null && selectedModule.ModuleRoles.Contains(ModuleRoleDataContract.RoleKeys.ActivityLogger.Key);
			set => OnIsActivityLoggerChanged(value);
		}

		public bool IsFaultHandler
		{
			get => selectedModule is not null && selectedModule.ModuleRoles.Contains(ModuleRoleDataContract.RoleKeys.FaultHandler.Key);
			set => OnIsFaultHandlerChanged(value);
		}

		public bool IsGroupModule
		{
			get => selectedModule is not null && selectedModule.ModuleRoles.Contains(ModuleRoleDataContract.RoleKeys.MessageGroups.Key);
			set => OnIsGroupModuleChanged(value);
		}

		public bool IsDeviceManagerModule
		{
			get => selectedModule is not null && selectedModule.ModuleRoles.Contains(ModuleRoleDataContract.RoleKeys.DeviceManager.Key);
			set => OnIsDeviceManagerModuleChanged(value);
		}

		public bool DeviceManagerModuleChangedExternally
		{
			// This and the three ChangedExternally flags below are plain notifying properties with
			// no equality guard.
			get => deviceManagerModuleChangedExternally;
			set
			{
				deviceManagerModuleChangedExternally = value;
				OnPropertyChanged(() => DeviceManagerModuleChangedExternally);
			}
		}

		public bool MessageGroupModuleChangedExternally
		{
			get => messageGroupModuleChangedExternally;
			set
			{
				messageGroupModuleChangedExternally = value;
				OnPropertyChanged(() => MessageGroupModuleChangedExternally);
			}
		}

		public bool FaultHandlerChangedExternally
		{
			get => faultHandlerChangedExternally;
			set
			{
				faultHandlerChangedExternally = value;
				OnPropertyChanged(() => FaultHandlerChangedExternally);
			}
		}

		public bool ActivityLoggerChangedExternally
		{
			get => activityLoggerChangedExternally;
			set
			{
				activityLoggerChangedExternally = value;
				OnPropertyChanged(() => ActivityLoggerChangedExternally);
			}
		}

		/// <summary>
		/// SiteChangedCommand runs only for a non-null site. AddCommand is re-queried either way,
		/// so its enabled state follows the new site, including null.
		/// </summary>
		public void Refresh(SiteModel site)
		{
			selectedSite = site;
			if (selectedSite is not null)
			{
				this.SiteChangedCommand.Execute();
			}

			this.AddCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Copies TempName into Name for each module whose two names differ, then starts
		/// UpdateModule for it. The returned task is discarded, so this method returns before the
		/// updates finish.
		/// </summary>
		public void UpdateModuleNameIfChanged()
		{
			foreach (ModuleUiModel movie in modules)
			{
				if (movie.Name != movie.TempName)
				{
					movie.Name = movie.TempName;
					_ = SystemSetupFacade.Instance.UpdateModule(movie).ContinueWith((task) =>
					{
					});
				}
			}
		}

		/// <summary>
		/// Changing the flag re-queries ModuleUpdatePrefixCommand; an unchanged value is ignored.
		/// </summary>
		public bool ModuleIsEditingPrefix
		{
			get => moduleIsEditingPrefix;
			set
			{
				if (moduleIsEditingPrefix != value)
				{
					moduleIsEditingPrefix = value;
					OnPropertyChanged(() => ModuleIsEditingPrefix);
					ModuleUpdatePrefixCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public string ModuleNewPrefix
		{
			get => moduleNewPrefix;
			set
			{
				moduleNewPrefix = value;
				this.OnPropertyChanged(nameof(ModuleNewPrefix));
			}
		}

		/// <summary>
		/// Same pattern as the prefix flag, refreshing ModuleUpdateOperatingModeCommand.
		/// </summary>
		public bool ModuleIsEditingOperatingMode
		{
			get => moduleIsEditingOperatingMode;
			set
			{
				if (moduleIsEditingOperatingMode != value)
				{
					moduleIsEditingOperatingMode = value;
					OnPropertyChanged(nameof(ModuleIsEditingOperatingMode));
					ModuleUpdateOperatingModeCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public int ModuleNewOperatingMode
		{
			get => moduleNewOperatingMode;
			set
			{
				moduleNewOperatingMode = value;
				this.OnPropertyChanged(nameof(ModuleNewOperatingMode));
			}
		}

		/// <summary>
		/// Same pattern, refreshing ModuleUpdateForwardingAddressCommand.
		/// </summary>
		public bool ModuleIsEditingForwardingAddress
		{
			get => moduleIsEditingForwardingAddress;
			set
			{
				if (moduleIsEditingForwardingAddress != value)
				{
					moduleIsEditingForwardingAddress = value;
					OnPropertyChanged(nameof(ModuleIsEditingForwardingAddress));
					ModuleUpdateForwardingAddressCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public string ModuleNewForwardingAddress
		{
			get => moduleNewForwardingAddress;
			set
			{
			moduleNewForwardingAddress = value;
			this.OnPropertyChanged(nameof(ModuleNewForwardingAddress));
			}
		}

		/// <summary>
		/// Clears the list before parsing so an import starts from an empty action list. The topic
		/// passed differs from the user-imported topic, so the user count becomes 0 and the
		/// notification's GroupAction is recorded.
		/// </summary>
		public void OnBatchFileImport(ActiveDirectorySyncNotification notification)
		{
			ActiveDirectoryActionList.Clear();
			ParseActiveDirectorySummary("FileImportStartedTopic B8450450-42A8-4DD3-8559-85894927FF10", notification);
		}

		/// <summary>
		/// Null notifications are ignored.
		/// </summary>
		public void ParseActiveDirectorySummary(string topic, ActiveDirectorySyncNotification parsedNot)
		{
			if (null == parsedNot)
			{
				return;
			}

			// A new group name discards the previous group's actions before this notification is
			// recorded.
			if (ActiveDirectoryGroupName != parsedNot.Group)
			{
				ActiveDirectoryActionList.Clear();

				ActiveDirectoryGroupName = parsedNot.Group;
			}

			ActiveDirectoryCurrentAction = parsedNot.GroupAction;

			// Trace: for the user-imported topic with TotalCount 12, the count becomes 12 and the
			// method returns before adding an action. For any other topic the count becomes 0 and
			// the action is added unless already listed.
			ActiveDirectoryNumberOfUsersAddedToUniteAdmin = topic == "SyncActiveDirectoryUserImported D16A23BC-D9FA-49AA-A598-D2D3D05DA647"
				? parsedNot.TotalCount
				: 0;

			// Counts are updated for every non-null notification, including the user-imported one
			// that returns early below.
			SetActiveDirectoryCounts(parsedNot.CurrentCount, parsedNot.TotalCount);

			if (ActiveDirectoryNumberOfUsersAddedToUniteAdmin > 0)
			{
				return;
			}

			if (!ActiveDirectoryActionList.Contains(parsedNot.GroupAction))
			{
				ActiveDirectoryActionList.Add(parsedNot.GroupAction);
			}
		}

		/// <summary>
		/// The category returns false when it cannot add or remove a blank part; the user is then
		/// told the maximum number of composite parts was reached.
		/// </summary>
		public void CategoryAddOrDeleteBlankCompositePartIfNecessary(CategoryWithInUseIndicationNewModel category, CategoryCompositePartNewModel activeCompositePart = null)
		{
			if (!category.AddOrDeleteBlankCompositePartIfNecessary(activeCompositePart))
			{
				CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Categories.Information.MaxNoCompositeParts.Title", "Categories.Information.MaxNoCompositeParts.Statement", ModalDialogIconType.Information);
			}
		}

		/// <summary>
		/// Order matters: nulling the capability first resets its derived properties and commands.
		/// Edit flags, categories and sync counts are cleared next, and the summary flags are
		/// notified before the early return. That way, clearing the selection still hides the
		/// module panels.
		/// </summary>
		internal void OnSelectedModuleChanged()
		{
			this.SelectedModuleCapability = null;

			this.CancelEditing();

			this.categories.Clear();

			this.ClearModuleSynchronizationCounts();

			RaiseSelectedModuleChanged();

			this.OnPropertyChanged(() => this.ShowActiveDirectorySummary);
			this.OnPropertyChanged(() => this.SelectedModuleImage);
			this.OnPropertyChanged(() => this.ShowModuleSummary);
            this.OnPropertyChanged(() => this.ShowCardSummary);
            this.OnPropertyChanged(() => this.ShowModuleInformation);

			if (this.SelectedModule == null)
			{
				return;
			}

			// A newly selected module always opens on the first tab.
			this.SelectedTabIndex = 0;

			BusyWaiter.SetBusyState("OnSelectedModuleChanged", true);

			// Sync counts are restored only when the module carries synchronization data;
			// otherwise they stay cleared from above.
			if (this.SelectedModule.ModuleSynchronization != null)
			{
				SetModuleSynchronizationCounts(this.SelectedModule.ModuleSynchronization.CurrentCount, this.SelectedModule.ModuleSynchronization.TotalCount, this.SelectedModule.Id);
			}

			// The continuation runs on the caller's synchronization context, so setting
			// SelectedModuleCapability raises its notifications there. If the task faults, the
			// capability stays null from the reset above and categories are not fetched.
			SystemSetupFacade.Instance.GetCapability(ModuleConverter.ConvertUi(this.SelectedModule)).ContinueWith((task) =>
			{
				if (!task.IsFaulted)
				{
					this.SelectedModuleCapability = task.Result;
				}

				// Categories load only when the capability has API interfaces; otherwise the busy
				// state is cleared here. The busy state is also cleared at the end of this method,
				// which can run before this continuation.
				if (this.SelectedModuleCapability is not null && this.SelectedModuleCapability.Api.Interface is not null && this.SelectedModuleCapability.Api.Interface.Any())
				{
					this.CategoriesGet();
				}
				else
				{
					BusyWaiter.SetBusyState("OnSelectedModuleChanged", false);
				}
			}, TaskScheduler.FromCurrentSynchronizationContext());

			if (this.SelectedModule is not null)
			{
				// CIM server, resource manager and identity provider modules show the
				// source-topology import view in the synchronization region; every other kind
				// shows synchronization navigation.
				if (this.SelectedModule.Kind == ModuleKind.CimServer || this.SelectedModule.Kind == ModuleKind.ResourceManager || this.SelectedModule.Kind == ModuleKind.IdentityProvider)
				{
					this.regionManager.RequestNavigate("SynchronizationRegion", new Uri("SourceTopologyImport", UriKind.Relative));
				}
				else
				{
					this.regionManager.RequestNavigate("SynchronizationRegion", new Uri("SynchronizationNavigation", UriKind.Relative));
				}
			}

			// The module information view holds the platform server regions filled below.
			this.regionManager.RequestNavigate("ModuleInformationRegion", new Uri("ModuleInformation", UriKind.Relative));

			if (this.SelectedModuleIsPlatformServer)
			{
				// The settings and activity viewer views are created and added to their regions
				// only on the first platform-server selection. Later selections reuse them and
				// only re-initialize the settings view model.
				if (this.applicationSettingsView is null)
				{
					this.applicationSettingsView = new ApplicationSettingsView();
					this.regionManager.AddToRegion("PlatformServerSetupRegion", this.applicationSettingsView);

					this.activityViewerView = new ActivityViewer(new ActivityViewerViewModel(this.selectedSite));
					this.regionManager.AddToRegion("PlatformServerActivityViewerRegion", this.activityViewerView);

					// The activity viewer keeps the site passed when it was first created; only
					// the settings view model is re-initialized on later selections.
					this.applicationSettingsView.ViewModel.Initialize(Constants.PlatformApplicationIdentifierGuid, null, "");
				}
				else
				{
					this.applicationSettingsView.ViewModel.Initialize(Constants.PlatformApplicationIdentifierGuid, null, "");
				}
			}
			else
			{
				// For any other module kind, the settings view model is cleared if the view
				// already exists.
				this.applicationSettingsView?.ViewModel.Clear();
			}

			// Selecting a module leaves Active Directory mode and hides the data sync
			// configuration.
			IsActiveDirectory = false;
			ShowDataSyncConfiguration = false;
			
			BusyWaiter.SetBusyState("OnSelectedModuleChanged", false);
		}

		private void CancelEditing()
		{
			// Each setter re-queries its update command only if its flag was true.
			this.ModuleIsEditingForwardingAddress = false;
			this.ModuleIsEditingOperatingMode = false;
			this.ModuleIsEditingPrefix = false;
			this.ModuleIsEditingUri = false;
		}
	}
}
