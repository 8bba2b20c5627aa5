/*
 * Drives the screen that lists users still waiting to be synchronized for one module and lets an
 * administrator import them as Unite users or delete them from the synchronization source. A
 * module arrives through the last-selected or module-selected event, and its categories load
 * asynchronously. The categories that still have pending users then build the category filter, and
 * choosing a filter category starts the base class search, whose results come back through
 * Refresh. Selection changes from the view flow through RefreshSelectionStatus into
 * RefreshAdditionalInformationStatus, which sets the feedback messages and re-evaluates both
 * commands. Import and delete each handle the first selected user and chain through their
 * completion handlers until the selection is empty, while publish/subscribe notifications keep the
 * device types with categories current.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows.Data;
  using AscomDataContracts = Ascom.Unite.Services.DataContracts;
  using Microsoft.Practices.ServiceLocation;
  using Prism.Commands;
  using Prism.Events;
  using Prism.Regions;
  using Ascom.Unite.Presentation.Common;
  using Ascom.Unite.Presentation.Common.Collections;
  using Ascom.Unite.Presentation.Common.ViewModels;
  using Ascom.Unite.Presentation.Common.WPF.Behaviors;
  using Ascom.Unite.Presentation.Common.WPF.Commands;
  using Ascom.Unite.Presentation.Controls;
  using Ascom.Unite.Presentation.Controls.ViewModels;
  using Ascom.Unite.Presentation.DataCache;
  using Ascom.Unite.Presentation.Extensions;
  using Ascom.Unite.Presentation.Facades;
  using Ascom.Unite.Presentation.Facades.Converters;
  using Ascom.Unite.Presentation.Facades.Extensions;
  using Ascom.Unite.Presentation.Facades.Models;
  using Ascom.Unite.Presentation.Localization;
  using Ascom.Unite.Presentation.ReadModelSubscription;
  using Ascom.Unite.Presentation.ServiceFaults;
  using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
  using Ascom.Unite.Presentation.SystemSetup.Models;
  using Ascom.Unite.Presentation.SystemSetup.Resources;
  using Ascom.Unite.Presentation.Common.Services;
  using Ascom.Unite.Presentation.Common.Extensions;
  using Ascom.Unite.Services.DataContracts.ServiceFaults;
  using Models;
  using System.ServiceModel;
  using System.ComponentModel.Composition;
  using Ascom.Unite.Services.DataContracts.Readmodel.User;
  using Ascom.Unite.Services.DataContracts.Readmodel.Organization;
  using Ascom.Unite.Presentation.Controls.Models;

  /// <summary>
  /// MEF creates a separate instance for each import because of NonShared. Search and Refresh plug
  /// into the SearchViewModel paging base, and the view reports its multi-selection through
  /// SyncUserSelectionChanged.
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class SynchronizeUsersViewModel : SearchViewModel<SyncUserModel, InvalidPagingServiceFault>,
    INotifyServiceFaultInfo,
    INavigationAware
  {
    /// <summary>
    /// Bound as SyncUsers. Its OnRefresh handler turns a column sort into a server-side OrderBy and
    /// a new search, so sorting never happens locally on a partial page.
    /// </summary>
    private readonly SortableCollectionView<SyncUserModel> syncUserCollection = new SortableCollectionView<SyncUserModel>();
    /// <summary>
    /// Every category of the current module, replaced when GetCategories completes. Refresh uses it
    /// to name devices, and the category filter is picked from it.
    /// </summary>
    private readonly List<CategoryModel> allCategories = new List<CategoryModel>();
    /// <summary>
    /// Items of the category drop-down. It is only replaced as a whole through CategoryFilter, so
    /// the bound collection instance stays the same.
    /// </summary>
    private readonly ObservableCollection<CategoryModel> filterCategories = new ObservableCollection<CategoryModel>();
    /// <summary>
    /// Device types with categories for the module's site. Reloaded by
    /// RefreshDeviceTypeWithCategories and patched by the add and update notifications.
    /// </summary>
    private readonly ObservableCollection<DeviceTypeWithCategoryModel> deviceTypeWithCategories = new
      ObservableCollection<DeviceTypeWithCategoryModel>();
    /// <summary>
    /// Filtered view over deviceTypeWithCategories. The filter depends on NumberType and on the
    /// selection, so it has to be refreshed whenever either one changes.
    /// </summary>
    private readonly CollectionViewSource deviceTypeWithCategoryViewSource = new CollectionViewSource();
    /// <summary>
    /// Distinct DeviceModuleCategoryId values of the selected users, rebuilt by
    /// RefreshSelectionStatus. Exactly one non-zero entry is the condition for offering number type
    /// and device type.
    /// </summary>
    private readonly List<int> selectedCategoriesModuleIds = new List<int>();
    /// <summary>
    /// Users selected in the view. Import and delete take users from the front of this list and
    /// remove each one once its call succeeds.
    /// </summary>
    private readonly List<SyncUserModel> selectedSyncUsers = new List<SyncUserModel>();
    private readonly IEventAggregator eventAggregator;
    private ModuleUiModel module;
    /// <summary>
    /// When true, OnNavigatedTo starts a search. It is cleared once a filter category or module
    /// change has already started one.
    /// </summary>
    private bool needsResearch;
    private bool categoryUsesFixedAddres;
    private CategoryModel selectedFilterCategory;
    private bool selectAll;
    /// <summary>
    /// Written through SelectedCount and reset by Refresh and by the completion handlers.
    /// ShowNumberType, the feedback messages and both commands read it.
    /// </summary>
    private int selectedCount;
    private bool selectedUsersHaveAdditionalDevices;
    private bool selectedUsersHavePassword;
    private DeviceAddressKindModel numberType;
    private FeedbackType additionalInformationFeedbackType;
    private string additionalInformationFeedbackMessage;
    private FeedbackType deviceTypeFeedbackType;
    private string deviceTypeErrorMessage;
    private DeviceTypeWithCategoryModel selectedDeviceType;
    private OrganizationModel selectedOrganization;
    private int organizationCount;
    private FeedbackType addToUniteAdminFeedbackType;
    private string addToUniteAdminFeedbackMessage;
    private FeedbackType sharedServicesFeedbackType;
    private string sharedServicesFeedbackMessage;
    private string password;
    /// <summary>
    /// True while an import or delete chain runs. While it is set, selection events are ignored so
    /// that the list being consumed is not replaced mid-chain.
    /// </summary>
    private bool isImporting;
    /// <summary>
    /// True while Refresh rebuilds the list, so that selection changes arriving during the rebuild
    /// leave selectedSyncUsers alone.
    /// </summary>
    private bool isRefreshing;
    private bool additionalDevicesMode;
    private bool isNumberTypeSelectable;

    /// <summary>
    /// Initializes a new instance of the <see cref="SynchronizeUsersViewModel"/> class.
    /// </summary> 
    [ImportingConstructor]
    public SynchronizeUsersViewModel(
      IEventAggregator eventAggregator,
      LastModuleSelectedEvent lastModuleSelectedEvent)
      : this(eventAggregator, lastModuleSelectedEvent, new[] { 10, 20, 50, 100 }, 3)
    {
      // Only the MEF constructor sets this, after the chained constructor has finished. The first
      // navigation therefore searches once a filter category exists. The batch sizes above are 10,
      // 20, 50 and 100, and index 3 selects 100.
      this.needsResearch = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SynchronizeUsersViewModel" /> class.
    /// </summary>
    /// <param name="eventAggregator">The event aggregator.</param>
    /// <param name="lastModuleSelectedEvent">The last module selected event.</param>
    /// <param name="batches">List of available batch sizes</param>
    /// <param name="defaultIndex">Index of the default batch size in list</param>       
    public SynchronizeUsersViewModel(
      IEventAggregator eventAggregator,
      LastModuleSelectedEvent lastModuleSelectedEvent,
      IEnumerable<int> batches,
      int defaultIndex)
      : base(batches, defaultIndex)
    {
      // Stored before anything else because the subscription below and the search completion in
      // Refresh both publish through it.
      this.eventAggregator = eventAggregator;
      // The handler is created before any asynchronous loading starts, so fault calls from Search
      // and from the import callbacks always have a target.
      this.ServiceFaultInfoHandler = new ServiceFaultInfoHandler();
      // Each later module selection reloads that module's categories and starts a new search.
      this.eventAggregator.GetEvent<ModuleSelectedEvent>().Subscribe(this.RefreshModule);

      // configure filtering for DeviceTypesWithCategories
      this.deviceTypeWithCategoryViewSource.Source = this.deviceTypeWithCategories;
      // Device types are shown only when they fit both the chosen number type and the selected
      // users' single category.
      this.deviceTypeWithCategoryViewSource.Filter += (sender, args) =>
      {
        var item = args.Item as DeviceTypeWithCategoryModel;
        if (item == null)
        {
          // Items of any other type are passed through unfiltered.
          args.Accepted = true;
          return;
        }

        // Each number type admits one share kind: SharedWithDeviceExtension needs Shared, Shared
        // needs Protected, and Personal or Functional need a non-shared type. Fixed and any other
        // kind keep the Accepted value the event arrived with.
        switch (NumberType)
        {
          case DeviceAddressKindModel.SharedWithDeviceExtension:
            args.Accepted = item.ShareKind == DeviceShareKindModel.Shared;
            break;
          case DeviceAddressKindModel.Shared:
            args.Accepted = item.ShareKind == DeviceShareKindModel.Protected;
            break;
          case DeviceAddressKindModel.Personal:
          case DeviceAddressKindModel.Functional:
            args.Accepted = !item.IsShared;
            break;
        }

        if (args.Accepted)
        {
          // Second stage: the item must belong to the current module and to the one category all
          // selected users share. For example, if every selected user has category 7 in module 4,
          // only entries with module id 4 and ModuleCategoryId 7 remain. A mixed or empty
          // selection hides every entry.
          args.Accepted = this.selectedCategoriesModuleIds.Count == 1
                          && this.module != null
                          && item.Category.Module.Id == this.module.Id
                          && this.selectedCategoriesModuleIds[0] == item.Category.ModuleCategoryId;
        }
      };

      // Loads the categories of whichever module was selected before this instance existed. The
      // result arrives later on the UI context.
      this.StoreModuleAndGetCategories(lastModuleSelectedEvent.Payload);

      // initial order
      this.OrderBy = "orderby:lastname";
      // This sort description describes the same order as the OrderBy string above, so the header
      // and the first server search agree.
      this.syncUserCollection.SortDescriptions.Add(new SortDescription("LastName", ListSortDirection.Ascending));
      this.syncUserCollection.OnRefresh += (o, eventArgs) =>
      {
        // Only single-column sorts are translated. With no sort or with several sort columns, no
        // new search is started.
        if (this.syncUserCollection.SortDescriptions.Count != 1)
        {
          return;
        }

        var sortDescription = this.syncUserCollection.SortDescriptions[0];
        var descending = sortDescription.Direction == ListSortDirection.Descending;
        string propertyName;
        // Only these three columns are sorted on the server. Other columns keep the previous
        // OrderBy but still trigger the search below.
        switch (sortDescription.PropertyName)
        {
          case "FirstName":
          case "LastName":
          case "CallId":
            propertyName = sortDescription.PropertyName;
            break;
          default:
            propertyName = null;
            break;
        }

        if (!string.IsNullOrEmpty(propertyName))
        {
          var keyword = descending ? "orderby|desc:" : "orderby:";
          // For example, a descending LastName sort produces "orderby|desc: LastName", and an
          // ascending FirstName sort produces "orderby: FirstName".
          this.OrderBy = string.Format("{0} {1}", keyword, propertyName);
        }

        // The page is fetched again in the new order, since the collection holds only the current
        // page.
        this.ReSearchCommand.Execute();
      };

      this.DeviceTypeSelectedCommand = new DelegateCommand<DeviceTypeWithCategoryModel>(this.DeviceTypeSelected);
      // Both commands come with a can-execute predicate, and RefreshAdditionalInformationStatus
      // raises CanExecuteChanged for both after each status change.
      this.AddToUniteAdminCommand = new DelegateCommand(this.AddToUniteAdmin, this.OkToAddToUniteAdmin);
      this.DeleteInUCMCommand = new DelegateCommand(this.DeleteInUCM, this.OkToDeleteInUCM);

      // When the organizations cache reloads, the count is fetched again so the
      // missing-organizations message stays correct.
      CacheFacade.Instance.Organizations.Refreshed += this.Organizations_Refreshed;

      // If a DeviceTypeWithCategory is deleted, refresh
      PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", data =>
      {
        // A deleted entry triggers a full reload for the site instead of a local removal.
        this.RefreshDeviceTypeWithCategories();
      }, false);

      // If sync is done externally, refresh
      PublishSubscribeFacade.Instance.Subscribe("SyncCompleted 8C0BA627-A63C-44EC-BF37-A4B3340D1CA4", data =>
      {
        // Only a completed sync of the module shown here reloads categories and searches again.
        // Notifications for other modules are ignored.
        var notification = AscomDataContracts.Notification.ModuleNotification.Parse(data);
        if (this.module != null && notification.ModuleId == this.module.Id)
        {
          this.RefreshModule(this.module);
        }
      }, false);

      // If a DeviceTypeWithCategory is added, get it and pupulate the list
      PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", data =>
      {
        var notification = AscomDataContracts.Notification.DeviceTypeWithCategoryNotification.Parse(data);

        // Added entries are fetched only when they belong to the current module's site. Appending
        // to the source collection lets the filtered view decide whether the new entry shows.
        if (this.module != null && this.module.Site != null && this.module.Site.Id == notification.SiteId)
        {
          SystemSetupFacade.Instance.GetDeviceTypeWithCategory(notification.DeviceTypeWithCategoryId, this.module.Site).ContinueWith(
            task =>
            {
              this.deviceTypeWithCategories.Add(task.Result);
              this.RefreshAdditionalInformationStatus();
            },
            TaskScheduler.FromCurrentSynchronizationContext());
        }
      }, false);

      // If a DeviceTypeWithCategory is updated, get it and replace the one in the list
      PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", data =>
      {
        var notification = AscomDataContracts.Notification.DeviceTypeWithCategoryNotification.Parse(data);

        // Only entries already in the list are updated. Unknown ids are ignored.
        var oldItem = this.deviceTypeWithCategories.SingleOrDefault(item => item.Id == notification.DeviceTypeWithCategoryId);
        if (oldItem != null)
        {
          SystemSetupFacade.Instance.GetDeviceTypeWithCategory(notification.DeviceTypeWithCategoryId, oldItem.Category.Module.Site).ContinueWith(
            task =>
            {
              // The new data is projected into the existing instance, so the view and any
              // reference to the old item keep the same object.
              DeviceTypeWithCategoryConverter.Project(task.Result, oldItem);
              this.RefreshAdditionalInformationStatus();
            },
            TaskScheduler.FromCurrentSynchronizationContext());
        }
      }, false);
    }

    /// <summary>
    /// Gets the DeviceType was selected command.
    /// </summary>   
    public DelegateCommand<DeviceTypeWithCategoryModel> DeviceTypeSelectedCommand { get; private set; }

    /// <summary>
    /// Gets the add to Unite admin command.
    /// </summary>
    public DelegateCommand AddToUniteAdminCommand { get; private set; }

    /// <summary>
    /// Gets the delete in UCM command.
    /// </summary>
    public DelegateCommand DeleteInUCMCommand { get; private set; }

    /// <summary>
    /// Gets the fault info handler.
    /// </summary>  
    public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating if the view is in Additional devices mode.
    /// </summary>
    public bool AdditionalDevicesMode
    {
      get
      {
        return this.additionalDevicesMode;
      }

      set
      {             
        this.additionalDevicesMode = value;
        if (this.additionalDevicesMode)
        {
          // Additional devices mode does not offer Functional or SharedWithDeviceExtension, so
          // these switch to Personal. Setting NumberType also clears the organization and
          // refreshes the feedback.
          if (this.NumberType == DeviceAddressKindModel.Functional
            || this.NumberType == DeviceAddressKindModel.SharedWithDeviceExtension)
          {
            this.NumberType = DeviceAddressKindModel.Personal;
          }
        }

        this.OnPropertyChanged(() => this.AdditionalDevicesMode);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [all users are selected].
    /// </summary>
    public bool SelectAll
    {
      get
      {
        return this.selectAll;
      }

      set
      {
        this.selectAll = value;
        this.OnPropertyChanged(() => this.SelectAll);
      }
    }

    /// <summary>
    /// Gets current no off selecyed users.
    /// </summary>
    public int SelectedCount
    {
      get
      {
        return this.selectedCount;
      }

      set
      {
        // Only stores the value. The properties that read it pick it up the next time
        // RefreshAdditionalInformationStatus runs.
        this.selectedCount = value;
      }
    }

    /// <summary>
    /// Gets a value indicating if any selected user has any additional devices.
    /// </summary>
    public bool SelectedUsersHaveAdditionalDevices
    {
      get
      {
        return this.selectedUsersHaveAdditionalDevices;
      }

      set
      {
        this.selectedUsersHaveAdditionalDevices = value;
        if (this.selectedUsersHaveAdditionalDevices)
        {
          // Users with more than one device get the same restriction as additional devices mode:
          // Functional and SharedWithDeviceExtension fall back to Personal.
          if (this.NumberType == DeviceAddressKindModel.Functional
            || this.NumberType == DeviceAddressKindModel.SharedWithDeviceExtension)
          {
            this.NumberType = DeviceAddressKindModel.Personal;
          }
        }

        this.OnPropertyChanged(() => this.SelectedUsersHaveAdditionalDevices);
      }
    }

    /// <summary>
    /// Gets a value indicating if any selected user has password.
    /// </summary>
    public bool SelectedUsersHavePassword
    {
      get
      {
        return this.selectedUsersHavePassword;
      }

      set
      {
        this.selectedUsersHavePassword = value;
        this.OnPropertyChanged(() => this.SelectedUsersHavePassword);
        // The password input's visibility is notified together with the flag, so bindings can
        // re-query it.
        this.OnPropertyChanged(() => this.ShowPasswordInput);
      }
    }

    /// <summary>
    /// Gets the sync users.
    /// </summary>   
    public IEnumerable<SyncUserModel> SyncUsers
    {
      get
      {
        return this.syncUserCollection;
      }
    }

    /// <summary>
    /// Gets the category filter.
    /// </summary>   
    public IEnumerable<CategoryModel> CategoryFilter
    {
      get
      {
        return this.filterCategories;
      }

      set
      {
        // Cleared and refilled in place rather than replaced, so the view keeps its binding to the
        // same collection.
        this.filterCategories.Clear();
        this.filterCategories.AddRange(value);
        this.OnPropertyChanged(() => this.CategoryFilter);
      }
    }

    /// <summary>
    /// Gets or sets the selected filter by category.
    /// </summary>
    /// <value>
    /// The selected filter by category.
    /// </value>
    public CategoryModel SelectedFilterCategory
    {
      get
      {
        return this.selectedFilterCategory;
      }

      set
      {
        this.selectedFilterCategory = value;
        this.OnPropertyChanged(() => this.SelectedFilterCategory);
        // Whether a fixed address is used depends on the selected category, so that binding is
        // refreshed too.
        this.OnPropertyChanged(() => this.CategoryUsesFixedAddress);
        // A null value, such as the drop-down being cleared, changes the selection without
        // starting a search.
        if (value != null)
        {
          this.ReSearchCommand.Execute();
          this.needsResearch = false;
        }
      }
    }
    
    /// <summary>
    /// Gets or sets the type of the number.
    /// </summary>
    public DeviceAddressKindModel NumberType
    {
      get
      {
        return this.numberType;
      }

      set
      {
        this.numberType = value;
        // Every number type change drops the chosen organization. The user must choose it again
        // for the types that need one.
        this.SelectedOrganization = null;
        this.OnPropertyChanged(() => this.NumberType);
        this.OnPropertyChanged(() => this.ShowOrganizationsInput);
        // The device type filter and all feedback depend on the number type, so they are
        // recomputed here.
        this.RefreshAdditionalInformationStatus();
      }
    }    

    /// <summary>
    /// Gets a value indicating whether [selected category uses a fixed address].
    /// </summary>
    public bool CategoryUsesFixedAddress
    {
      get
      {
        // A fixed address is used when the filter category's service is exactly "TextSigns" or
        // "RoomDisplayServer", compared with ordinal (case-sensitive) matching.
        var categoryUsesFixedAddress =
          this.selectedFilterCategory != null
          && this.selectedFilterCategory.Service != null
          && (this.selectedFilterCategory.Service.Equals("TextSigns", StringComparison.Ordinal)
          || this.selectedFilterCategory.Service.Equals("RoomDisplayServer", StringComparison.Ordinal));

        // Otherwise the value is still true if any selected user's device category is one of the
        // filter entries with those services. For example, with filter entry 9 on "TextSigns", a
        // selected user whose DeviceModuleCategoryId is 9 makes the value true.
        if (!categoryUsesFixedAddress && this.CategoryFilter != null)
        {
          var textSignCategoryIds =
            this.CategoryFilter.Where(item => item.Service != null &&
              (item.Service.Equals("TextSigns", StringComparison.Ordinal)
              || item.Service.Equals("RoomDisplayServer", StringComparison.Ordinal)))
              .Select(item => item.ModuleCategoryId).ToArray();
          categoryUsesFixedAddress = this.selectedSyncUsers.Any(item =>
            textSignCategoryIds.Contains(item.DeviceModuleCategoryId));
        }

        return categoryUsesFixedAddress;
      }
    }

    /// <summary>
    /// Gets the device type with categories <see cref="ICollectionView"/>
    /// </summary>   
    public ICollectionView DeviceTypeWithCategoryView
    {
      get
      {
        return this.deviceTypeWithCategoryViewSource.View;
      }
    }   

    /// <summary>
    /// Gets or sets the type of the additional information feedback.
    /// </summary>
    public FeedbackType AdditionalInformationFeedbackType
    {
      get
      {
        return this.additionalInformationFeedbackType;
      }

      set
      {
        this.additionalInformationFeedbackType = value;
        this.OnPropertyChanged(() => this.AdditionalInformationFeedbackType);
      }
    }

    /// <summary>
    /// Gets or sets the additional information feedback message.
    /// </summary>
    public string AdditionalInformationFeedbackMessage
    {
      get
      {
        return this.additionalInformationFeedbackMessage;
      }

      set
      {
        this.additionalInformationFeedbackMessage = value;
        this.OnPropertyChanged(() => this.AdditionalInformationFeedbackMessage);
      }
    }

    /// <summary>
    /// Gets or sets the type of the device type feedback.
    /// </summary>
    public FeedbackType DeviceTypeFeedbackType
    {
      get
      {
        return this.deviceTypeFeedbackType;
      }

      set
      {
        this.deviceTypeFeedbackType = value;
        this.OnPropertyChanged(() => this.DeviceTypeFeedbackType);
      }
    }

    /// <summary>
    /// Gets or sets the device type error message.
    /// </summary>
    public string DeviceTypeErrorMessage
    {
      get
      {
        return this.deviceTypeErrorMessage;
      }

      set
      {
        this.deviceTypeErrorMessage = value;
        this.OnPropertyChanged(() => this.DeviceTypeErrorMessage);
      }
    }  

    /// <summary>
    /// Gets the type of the organizations feedback.
    /// </summary>
    public FeedbackType OrganizationsFeedbackType
    {
      get
      {
        // No organizations means Information feedback, because the organization-based number types
        // cannot be imported without one.
        return this.organizationCount != 0 ? FeedbackType.None : FeedbackType.Information;
      }
    }

    /// <summary>
    /// Gets the organizations error message.
    /// </summary>
    public string OrganizationsErrorMessage
    {
      get
      {
        return this.organizationCount != 0 ? string.Empty : LocalizationResource.Infrastructure_SynchronizeUsers_OrganizationsMissing;
      }
    }

    /// <summary>
    /// Gets or sets the type of the shared services feedback.
    /// </summary>
    public FeedbackType SharedServicesFeedbackType
    {
      get
      {
        return this.sharedServicesFeedbackType;
      }

      set
      {
        this.sharedServicesFeedbackType = value;
        this.OnPropertyChanged(() => this.SharedServicesFeedbackType);
      }
    }

    /// <summary>
    /// Gets or sets the shared services feedback message.
    /// </summary>
    public string SharedServicesFeedbackMessage
    {
      get
      {
        return this.sharedServicesFeedbackMessage;
      }

      set
      {
        this.sharedServicesFeedbackMessage = value;
        this.OnPropertyChanged(() => this.SharedServicesFeedbackMessage);
      }
    }

    /// <summary>
    /// Gets a value indicating if device address type can be entered.
    /// </summary>
    public bool ShowNumberType
    {
      get
      {
        // The number type is offered only when something is selected and all selected users share
        // one non-zero category.
        return this.selectedCount != 0 && this.SelectedUsersHaveANormalCommonCategory;
      }
    }

    /// <summary>
    /// Gets a value indicating if device type with category can be entered.
    /// </summary>
    public bool ShowDeviceType
    {
      get
      {
        // Also hidden when the filtered view has no entry for the current number type and
        // category.
        return this.SelectedUsersHaveANormalCommonCategory && !this.deviceTypeWithCategoryViewSource.View.IsEmpty;
      }
    }

    /// <summary>
    /// Gets a value indicating if the select users are common for a non shared category.
    /// </summary>
    public bool SelectedUsersHaveANormalCommonCategory
    {
      get
      {
        // A single id of 0 does not count, so a selection made up only of such users never offers
        // number or device type.
        return (this.selectedCategoriesModuleIds.Count == 1 && this.selectedCategoriesModuleIds[0] != 0);
      }
    }
    
    /// <summary>
    /// Gets or sets the password.
    /// </summary>
    public string Password
    {
      get
      {
        return this.password;
      }

      set
      {
        this.password = value;
        this.OnPropertyChanged(() => this.Password);
        // The import command's can-execute state may depend on this input, so it is re-queried
        // here.
        this.AddToUniteAdminCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating if password can be entered.
    /// </summary>
    public bool ShowPasswordInput
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Gets or sets the selected organization.
    /// </summary>
    public OrganizationModel SelectedOrganization
    {
      get
      {
        return this.selectedOrganization;
      }

      set
      {
        this.selectedOrganization = value;
        this.OnPropertyChanged(() => this.SelectedOrganization);
        // Fixed, Functional and SharedWithDeviceExtension need an organization to import, so the
        // command is re-evaluated.
        this.AddToUniteAdminCommand.RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Gets a value indicating if organizations can be entered.
    /// </summary>
    public bool ShowOrganizationsInput
    {
      get
      {
        // Organizations are asked for only with those three number types, and only while a device
        // type can be chosen.
        return this.ShowDeviceType
               && (this.numberType == DeviceAddressKindModel.Fixed
                   || this.numberType == DeviceAddressKindModel.Functional
                   || this.numberType == DeviceAddressKindModel.SharedWithDeviceExtension);
      }
    }

    /// <summary>
    /// Gets or sets the type of the add to Unite admin feedback.
    /// </summary>
    public FeedbackType AddToUniteAdminFeedbackType
    {
      get
      {
        return this.addToUniteAdminFeedbackType;
      }

      set
      {
        this.addToUniteAdminFeedbackType = value;
        this.OnPropertyChanged(() => this.AddToUniteAdminFeedbackType);
      }
    }

    /// <summary>
    /// Gets or sets the add to Unite admin feedback message.
    /// </summary>
    public string AddToUniteAdminFeedbackMessage
    {
      get
      {
        return this.addToUniteAdminFeedbackMessage;
      }

      set
      {
        this.addToUniteAdminFeedbackMessage = value;
        this.OnPropertyChanged(() => this.AddToUniteAdminFeedbackMessage);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating if user is being imported to be a admin user.
    /// </summary>
    public bool IsImporting
    {
      get
      {
        return this.isImporting;
      }

      set
      {
        this.isImporting = value;
        this.OnPropertyChanged(() => this.IsImporting);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating if possible to select NumberType.
    /// </summary>
    public bool IsNumberTypeSelectable
    {
      get
      {
        return this.isNumberTypeSelectable;
      }
      set
      {
        // Skipping equal values avoids raising PropertyChanged for every selection refresh.
        if (this.isNumberTypeSelectable == value)
        {
          return;
        }
        this.isNumberTypeSelectable = value;
        this.OnPropertyChanged(() => this.IsNumberTypeSelectable);
      }
    }

    /// <summary>
    /// Called when navigated to this region
    /// </summary>
    /// <param name="navigationContext">current NavigationContext object</param>
    public void OnNavigatedTo(NavigationContext navigationContext)
    {
      // A search is started only if one has not already been triggered by a filter or module
      // change, and only once a filter category exists.
      if (this.needsResearch && this.selectedFilterCategory != null)
      {
        this.ReSearchCommand.Execute();
      }
    }

    /// <summary>
    /// Called to ask our ViewModel if you are the correct instance for the request
    /// </summary>
    /// <param name="navigationContext">Contains the parameter object</param>
    /// <returns>A bool value indicating true or false</returns>
    public bool IsNavigationTarget(NavigationContext navigationContext)
    {
      // Returning true makes region navigation reuse this same instance.
      return true;
    }

    /// <summary>
    /// Called when navigated from this region.
    /// Clears the faults of the fault handler.
    /// </summary>
    /// <param name="navigationContext">The current navigation context</param>
    public void OnNavigatedFrom(NavigationContext navigationContext)
    {
      // Leaving the view discards its displayed faults, so stale import warnings do not reappear
      // on return.
      this.ServiceFaultInfoHandler.RemoveAllFaults();
    }

    public void OnSystemSetupNavigation(string obj)
    {
      this.ServiceFaultInfoHandler.RemoveAllFaults();
    }

    /// <summary>
    /// Stores the selected users.
    /// </summary>
    /// <param name="selectedSyncUsersIn">The users.</param>       
    public void SyncUserSelectionChanged(IList selectedSyncUsersIn)
    {
      // Selection events raised while the list is rebuilt or while an import or delete chain runs
      // are ignored. Otherwise they would overwrite the users still queued.
      if (this.isRefreshing || this.isImporting)
      {
        return;
      }

      this.selectedSyncUsers.Clear();
      // The view passes its selected items as a non-generic list, and every item is expected to be
      // a SyncUserModel.
      this.selectedSyncUsers.AddRange(selectedSyncUsersIn.Cast<SyncUserModel>());

      this.RefreshSelectionStatus();
    }

    /// <summary>
    /// Performs the update of the module.
    /// </summary>
    /// <param name="obj">The module.</param>
    public void RefreshModule(ModuleModel obj)
    {
      // Accepts null. In that case the filter is cleared and no search runs.
      this.StoreModuleAndGetCategories(obj);
      if (obj != null)
      {
        this.ReSearchCommand.Execute();
      }

      // Cleared even when obj is null, so a later navigation does not search for a missing module.
      this.needsResearch = false;
    }

    protected override Task<Tuple<IEnumerable<SyncUserModel>, SearchStateModel>> Search(string pattern, SearchStateModel searchState)
    {
      // Each new page starts unselected. Refresh sets SelectAll again when a real category is
      // filtered.
      this.SelectAll = false;
      this.ServiceFaultInfoHandler.RemoveAllFaults();
      // A ModuleCategoryId of 0, or no filter selection at all, is passed as 0. The <No device>
      // entry passes -1.
      var selectedModuleCategoryId = this.selectedFilterCategory != null
                                       ? this.selectedFilterCategory.ModuleCategoryId
                                       : 0;
      if (!additionalDevicesMode)
      {        
        // Requires a stored module: this.module.Id is read directly. The two facade calls differ
        // only in whether they search users with additional devices.
        return SynchronizationFacade.Instance.SearchSyncUsersByModule(this.module.Id, pattern, searchState, selectedModuleCategoryId);
      }
      
      return SynchronizationFacade.Instance.SearchSyncUsersWithAdditionalDeviceByModule(this.module.Id, pattern, searchState, selectedModuleCategoryId);
    }

    protected override void Refresh(IEnumerable<SyncUserModel> items, SearchStateModel state)
    {
      // Keeps SyncUserSelectionChanged from reacting while the collection is cleared and refilled.
      this.isRefreshing = true;

      this.syncUserCollection.Clear();
      foreach (var item in items)
      {
        foreach (var syncDevice in item.SyncDevices)
        {
          // Names each device after its module category. For example, with an unknown category and
          // CallId "A  B", the parts are "A" and "B", and "B" is inserted into the
          // missing-category resource text.
          var category = this.allCategories.FirstOrDefault(item2 => item2.ModuleCategoryId == syncDevice.ModuleCategoryId);
          if (category != null)
          {
            syncDevice.CategoryName = category.Name;
          }
          else if (!string.IsNullOrEmpty(syncDevice.CallId))
          {
            var callIdParts = syncDevice.CallId.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            syncDevice.CategoryName = string.Format(LocalizationResource.ResourceManager.GetStringSafe("ModulesSyncMissingCategory"), callIdParts[callIdParts.Length - 1]);
          }
          else
          {
            // No matching category and no call id leaves the device without a category name.
            syncDevice.CategoryName = null;
          }
        }

        this.syncUserCollection.Add(item);
      }

      this.isRefreshing = false;

      // After render select all if category is not <No device>
      var categoryId = this.selectedFilterCategory != null
                         ? this.selectedFilterCategory.ModuleCategoryId
                         : 0;

      // Any real category (non-zero id) selects the whole page for import. Filter id 0 leaves
      // nothing selected, so the stored selection and count are reset directly.
      if (categoryId != 0)
      {
        this.SelectAll = true;
      }
      else
      {
        // No need to select all, but update count and clear stored collection
        this.selectedCount = 0;
        this.selectedSyncUsers.Clear();
      }

      // The selection-derived state must follow the reset or select-all above before the view
      // renders feedback.
      this.RefreshSelectionStatus();

      // An empty result without a search text means this filter has no users left. The filter list
      // is rebuilt, and SyncStepDoneEvent is published with 0.
      if (this.syncUserCollection.Count == 0 
        && string.IsNullOrEmpty(this.SearchText))
      {
        this.GetFilterCategoriesAndSearch(this.module.Id);
        this.eventAggregator.GetEvent<SyncStepDoneEvent>().Publish(0);
      }
    }

    private void Organizations_Refreshed(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
    {
      // Fired from the organizations cache. It only recounts and does not touch the selection.
      this.GetOrganizationCount();
    }

    private void RefreshSelectionStatus()
    {
      // Category ids are rebuilt first, because the setters called below and
      // RefreshAdditionalInformationStatus all read them.
      this.selectedCategoriesModuleIds.Clear();
      this.selectedCategoriesModuleIds.AddRange(this.selectedSyncUsers.Select(item => item.DeviceModuleCategoryId).Distinct().ToList());

      // More than one sync device counts as having additional devices, which may force NumberType
      // to Personal through the setter.
      this.SelectedUsersHaveAdditionalDevices = this.selectedSyncUsers.Any(item => item.SyncDevices.Count > 1);
      // A non-empty UserName marks a selected user as having a password.
      this.SelectedUsersHavePassword = this.selectedSyncUsers.Any(item => !string.IsNullOrEmpty(item.UserName));

      // May assign NumberType, which already runs RefreshAdditionalInformationStatus. The explicit
      // call after it covers the cases where the number type does not change.
      this.RefreshSelectableNumberTypes();

      this.RefreshAdditionalInformationStatus();
    }

    private void RefreshSelectableNumberTypes()
    {
      if (!this.selectedSyncUsers.Any())
      {
        this.IsNumberTypeSelectable = false;
        return;
      }

      // When every selected user has a sub-address starting with "SHARED:", the number type is
      // fixed to SharedWithDeviceExtension and locked. A null sub-address counts as not shared.
      if (this.selectedSyncUsers.All(su => su.DeviceSubAddress?.StartsWith("SHARED:") ?? false))
      {
        this.NumberType = DeviceAddressKindModel.SharedWithDeviceExtension;
        this.IsNumberTypeSelectable = false;
        return;
      }

      this.IsNumberTypeSelectable = true;
    }
    
    private void StoreModuleAndGetCategories(ModuleModel moduleModel)
    {
      // Any ModuleModel that is not a ModuleUiModel is treated like null, and the filter is
      // emptied.
      this.module = moduleModel as ModuleUiModel;
      if (this.module != null)
      {
        SystemSetupFacade.Instance.GetCategories(this.module).ContinueWith(
          task =>
          {
            // Faulted loads leave the previous categories and filter in place.
            if (task.IsCompleted && !task.IsFaulted)
            {
              this.allCategories.Clear();
              this.allCategories.AddRange(task.Result);

              // Device types, organization count and filter all depend on the new categories, so
              // they are reloaded only after those have been stored.
              this.RefreshDeviceTypeWithCategories();
              this.GetOrganizationCount();

              this.GetFilterCategoriesAndSearch(this.module.Id);
            }
          },
          TaskScheduler.FromCurrentSynchronizationContext());
      }
      else
      {
        this.filterCategories.Clear();
      }
    }

    private void GetFilterCategoriesAndSearch(int moduleId)
    {
      // The facade call for remaining category ids depends on the mode. Both continue on the UI
      // context into GetFilterCategoriesAndSearchSub.
      if (this.AdditionalDevicesMode)
      {
        SynchronizationFacade.Instance.GetRemainingAdditionalDeviceModuleCategoryIdsByModule(moduleId).ContinueWith(
          task => this.GetFilterCategoriesAndSearchSub(moduleId, task),
          TaskScheduler.FromCurrentSynchronizationContext());
      }
      else
      {
        SynchronizationFacade.Instance.GetRemainingDeviceModuleCategoryIdsByModule(moduleId).ContinueWith(
          task => this.GetFilterCategoriesAndSearchSub(moduleId, task),
          TaskScheduler.FromCurrentSynchronizationContext());
      }
    }

    private void GetFilterCategoriesAndSearchSub(int moduleId, Task<int[]> task)
    {
      // Faulted requests leave the current filter and selection unchanged.
      if (!task.IsCompleted || task.IsFaulted)
      {
        return;
      }    

      // The current choice is kept by id so it survives the rebuild when that category still has
      // users.
      var currentModuleCategoryId = this.selectedFilterCategory != null ? this.selectedFilterCategory.ModuleCategoryId : 0;

      // Only categories of the module that still have users appear. For example, remaining ids 5
      // and 7 with categories 5, 7 and 9 give entries 5 and 7.
      var newFilter =
        this.allCategories.Where(category => task.Result.Contains(category.ModuleCategoryId)).ToList();

      SynchronizationFacade.Instance.GetNumberOfSyncUsersWithoutDeviceByModule(moduleId).ContinueWith(
        task2 =>
        {
          // If there are users without device, add a <No device> filter
          if (task2.IsCompleted && !task2.IsFaulted && task2.Result > 0)
          {
            // A <No device> entry with id and ModuleCategoryId -1 goes first, and it becomes the
            // preferred selection whenever such users exist.
            newFilter.Insert(0, new CategoryModel
            {
              Name = "<No device>",
              Id = -1,
              ModuleCategoryId = -1
            });
            currentModuleCategoryId = newFilter[0].ModuleCategoryId;
          }

          // Add <All categories> entry
          if (!this.AdditionalDevicesMode && newFilter.Count > 1)
          {
            // In normal mode with at least two entries, <All categories> goes right after <No
            // device> if present, otherwise at the top. Continuing the example gives <No device>,
            // <All categories>, 5, 7.
            newFilter.Insert(newFilter.First().ModuleCategoryId == -1 ? 1 : 0, new CategoryModel
            {
              Name = "<All categories>",
            });
          }

          // Replacing the filter raises its change notification before a selection is made from
          // the new list.
          this.CategoryFilter = newFilter;

          var newFilterCategory = this.filterCategories.FirstOrDefault(item => item.ModuleCategoryId == currentModuleCategoryId);

          // If the previous choice is gone, a single entry is taken as it stands. With more
          // entries, index 1 is taken, which skips the first entry, e.g. <All categories> in the
          // list <All categories>, 5, 7.
          if (newFilterCategory == null)
          {
            if (this.filterCategories.Count == 1)
            {
              newFilterCategory = this.filterCategories[0];
            }
            else if (this.filterCategories.Count > 1)
            {
              newFilterCategory = this.filterCategories[1];
            }
          }

          // An empty filter means this mode has no users left. Switching from additional devices
          // mode back to normal stops here, which bounds the back-and-forth to one round trip.
          if (this.filterCategories.Count == 0)
          {
            // No remaining users, try to switch between normal and additional mode
            if (this.AdditionalDevicesMode)
            {
              this.AdditionalDevicesMode = false;
              return;
            }

            // From normal mode, additional devices mode is tried next, and its filter is built by
            // a fresh request.
            this.AdditionalDevicesMode = true;
            this.GetFilterCategoriesAndSearch(moduleId);
            return;
          }

          // Selecting a non-null category starts the search and clears needsResearch through the
          // setter.
          this.SelectedFilterCategory = newFilterCategory;
        });
    }

    private void RefreshDeviceTypeWithCategories()
    {
      // Device types are site-scoped, so no site means an empty list.
      if (this.module != null && this.module.Site != null)
      {
        SystemSetupFacade.Instance.GetDeviceTypeWithCategories(this.module.Site).ContinueWith(
              task =>
              {
                this.deviceTypeWithCategories.Clear();
                this.deviceTypeWithCategories.AddRange(task.Result);

                // The filter view and the feedback depend on this list, so status is recomputed on
                // the UI context.
                this.RefreshAdditionalInformationStatus();
              },
              TaskScheduler.FromCurrentSynchronizationContext());
      }
      else
      {
        this.deviceTypeWithCategories.Clear();
      }
    }

    private void GetOrganizationCount()
    {
      CacheFacade.Instance.Organizations.GetUnits().ContinueWith(task =>
      {
        // The cache's unit count decides whether the missing-organizations information is shown.
        this.organizationCount = task.Result.Count;

        this.OnPropertyChanged(() => this.OrganizationsFeedbackType);
        this.OnPropertyChanged(() => this.OrganizationsErrorMessage);
      });
    }

    /// <summary>
    /// Clears the import warning and all feedback, then shows at most one of the selection,
    /// no-device, missing device type or sub-address messages, in that order; the last also covers
    /// a number type that additional devices mode cannot import. The shared services
    /// warning is checked separately. The device type choice is always reset, so the user must
    /// choose it again after any change.
    /// </summary>
    private void RefreshAdditionalInformationStatus()
    {
      // Any earlier import warning is dropped, so only the current state is reported.
      this.ServiceFaultInfoHandler.RemoveFault("ImportFault");

      // Re-applies the device type filter, which reads NumberType and selectedCategoriesModuleIds,
      // before ShowDeviceType and the IsEmpty checks below use the view.
      this.deviceTypeWithCategoryViewSource.View.Refresh();
      this.OnPropertyChanged(() => this.ShowNumberType);
      this.OnPropertyChanged(() => this.ShowDeviceType);
      this.OnPropertyChanged(() => this.ShowPasswordInput);
      this.OnPropertyChanged(() => this.ShowOrganizationsInput);
      this.OnPropertyChanged(() => this.CategoryUsesFixedAddress);
      // Cleared without notifying the view. The import command's check then requires
      // DeviceTypeSelected to be called again.
      this.selectedDeviceType = null;
      this.AdditionalInformationFeedbackType = FeedbackType.None;
      this.DeviceTypeFeedbackType = FeedbackType.None;
      this.AddToUniteAdminFeedbackType = FeedbackType.None;
      this.SharedServicesFeedbackType = FeedbackType.None;
      if (this.selectedCount == 0)
      {
        this.AdditionalInformationFeedbackType = FeedbackType.Warning;
        this.AdditionalInformationFeedbackMessage = LocalizationResource.Infrastructure_SynchronizeUsers_SelectOneOrMoreUsers;
      }
      else if (this.selectedCategoriesModuleIds.Count == 1 && this.selectedCategoriesModuleIds[0] == 0
        && this.selectedSyncUsers.Any(su => su.SharedServices != null && !su.SharedServices.Any()))
      {
        this.AddToUniteAdminFeedbackType = FeedbackType.Information;
        this.AddToUniteAdminFeedbackMessage = LocalizationResource.Infrastructure_SynchronizeUsers_UsersWithoutDeviceWillBeRemovedFromModule;
      }
      else if (this.deviceTypeWithCategoryViewSource.View.IsEmpty
        && this.selectedCategoriesModuleIds.Any(s => s != 0))
      {
        this.DeviceTypeFeedbackType = FeedbackType.Information;
        this.DeviceTypeErrorMessage = LocalizationResource.Infrastructure_SynchronizeUsers_DeviceTypeMissing;
      }
      else if (!this.SelectedUsersHaveValidDeviceSubAddress()
        || (this.additionalDevicesMode && this.ShowNumberType
            && this.numberType != DeviceAddressKindModel.Personal && this.numberType != DeviceAddressKindModel.Shared))
      {
        this.DeviceTypeFeedbackType = FeedbackType.Information;
        this.DeviceTypeErrorMessage = LocalizationResource.Infrastructure_SynchronizeUsers_UserNotValidForDeviceNumberType;
      }

      // Checked independently of the chain above, so this message can appear together with any of
      // the other ones.
      if (!this.SelectedUsersHaveValidSharedServices())
      {
        this.SharedServicesFeedbackType = FeedbackType.Information;
        this.SharedServicesFeedbackMessage = LocalizationResource.Infrastructure_SynchronizeUsers_MissingDeviceWithCategoryForSharedService;
      }

      // Both commands read the state changed above, so their buttons are re-evaluated last.
      this.AddToUniteAdminCommand.RaiseCanExecuteChanged();
      this.DeleteInUCMCommand.RaiseCanExecuteChanged();
    }

    private void DeviceTypeSelected(DeviceTypeWithCategoryModel obj)
    {
      // Called from the view through DeviceTypeSelectedCommand. RefreshAdditionalInformationStatus
      // clears the value again on the next status change.
      this.selectedDeviceType = obj;
      this.AddToUniteAdminCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Import needs a valid sub-address and shared services for the selection, and at least one
    /// user. A device type is required only when the number type is shown, and an organization only
    /// for Fixed, Functional or SharedNumber with the number type shown. In additional devices mode
    /// a shown number type must be Personal or Shared, the only ones that mode can import.
    /// </summary>
    private bool OkToAddToUniteAdmin()
    {
      if (this.SelectedUsersHaveValidDeviceSubAddress() 
        && this.SelectedUsersHaveValidSharedServices()          
        && this.selectedCount > 0
        && (!this.ShowNumberType || this.selectedDeviceType != null)
        && (!(this.numberType == DeviceAddressKindModel.Fixed
              || this.numberType == DeviceAddressKindModel.Functional
              || this.numberType == DeviceAddressKindModel.SharedWithDeviceExtension)
            || this.selectedOrganization != null
            || !this.ShowNumberType)
        && (!this.additionalDevicesMode
            || this.numberType == DeviceAddressKindModel.Personal
            || this.numberType == DeviceAddressKindModel.Shared
            || !this.ShowNumberType)) 
      {
        return true;
      }

      return false;
    }

    private bool OkToDeleteInUCM()
    {
      // Delete needs only a non-zero selection count. Number type and device type are irrelevant
      // here.
      return this.selectedCount > 0;
    }

    private bool SelectedUsersHaveValidDeviceSubAddress()
    {
      // If no number type is offered, every selected user must have an empty or null sub-address.
      if (!this.ShowNumberType)
      {
        return this.selectedSyncUsers.All(su => string.IsNullOrEmpty(su.DeviceSubAddress));
      }

      // SharedWithDeviceExtension requires every selected sub-address to start with "SHARED:". Any
      // other offered type requires none of them to.
      if (this.numberType == DeviceAddressKindModel.SharedWithDeviceExtension)
      {
        return this.selectedSyncUsers.All(su => su.DeviceSubAddress?.StartsWith("SHARED:") ?? false);
      }

      return !this.selectedSyncUsers.Any(su => su.DeviceSubAddress?.StartsWith("SHARED:") ?? false);        
    }

    private bool SelectedUsersHaveValidSharedServices()
    {
      // The services of shared device types are compared with each user's SharedServices. Users
      // with a null or empty list pass. For example, a user with services {A, B} while only A is
      // available fails, because the intersection has 1 element and the list has 2.
      var availableSharedDeviceServices = this.deviceTypeWithCategories.Where(d => d.ShareKind == DeviceShareKindModel.Shared).Select(d => d.Category.Service);

      // Does the selcted users have shared services available?
      return this.selectedSyncUsers.Where(su => null != su.SharedServices && su.SharedServices.Any()).All(su => System.Linq.Enumerable.Count(availableSharedDeviceServices.Intersect(su.SharedServices)) == System.Linq.Enumerable.Count(su.SharedServices));
    }

    /// <summary>
    /// Import User from SyncUser and set as admin user.
    /// </summary>
    private void AddToUniteAdmin()
    {
      // Faults from the previous user are removed each time the chain comes back here for the next
      // one.
      this.ServiceFaultInfoHandler.RemoveAllFaults();

      // Takes the first selected user. OnImportSyncUserComplete removes it on success and calls
      // this method again for the next one.
      var syncUser = this.selectedSyncUsers.First();
      // Stays true across the whole chain because the completion handler returns before resetting
      // it while users remain.
      this.IsImporting = true;

      // Without a device type the user is imported without a device address, whatever the number
      // type.
      if (this.selectedDeviceType == null)
      {
        this.ImportUser(syncUser);
        return;
      }

      if (!this.additionalDevicesMode)
      {
        // The three organization-based variants read selectedOrganization.Id, so they depend on
        // the can-execute check having required an organization.
        switch (this.NumberType)
        {
          case DeviceAddressKindModel.Personal:
            this.ImportUserWithDeviceAddressPersonal(syncUser);
            break;
          case DeviceAddressKindModel.Functional:
            this.ImportUserWithDeviceAddressFunctional(syncUser);
            break;
          case DeviceAddressKindModel.Shared:
            this.ImportUserWithDeviceAddressShared(syncUser);
            break;
          case DeviceAddressKindModel.Fixed:
            this.ImportUserWithDeviceAddressFixed(syncUser);
            break;
          case DeviceAddressKindModel.SharedWithDeviceExtension:
            this.ImportUserWithDeviceAddressSharedNumber(syncUser);
            break;
        }

        return;
      }

      // In additional devices mode only Personal and Shared can be imported (OkToAddToUniteAdmin
      // allows no other type); a type changed to another one while importing ends the import.
      switch (this.NumberType)
      {
        case DeviceAddressKindModel.Personal:
          this.ImportAdditionalDeviceAddressPersonal(syncUser);
          break;
        case DeviceAddressKindModel.Shared:
          this.ImportAdditionalDeviceAddressShared(syncUser);
          break;
        default:
          this.IsImporting = false;
          break;
      }
    }

    private void DeleteInUCM()
    {
      // The message lists every selected user by first and last name. For example, two users
      // produce "Delete 2 users:" followed by "A B, C D" on the next line.
      CommonDialogHelpers.ShowConfirmationDialog(
        "Delete user",
        string.Format(
          "Delete {0}\n{1}\nfrom Unite Connection Manager",
          this.selectedSyncUsers.Count == 1 ? "user:" : this.selectedSyncUsers.Count + " users:",
          string.Join(", ", this.selectedSyncUsers.Select(user => user.FirstName + " " + user.LastName))),
        "Are you sure?",
        success =>
        {
          // A cancelled or closed dialog (false or null) deletes nothing.
          if (success.HasValue && success.Value)
          {
            this.DeleteSyncUser();
          }
        });
    }

    private void DeleteSyncUser()
    {
      this.ServiceFaultInfoHandler.RemoveAllFaults();

      // Deletes one user at a time. OnDeleteSyncUserComplete continues with the next one until the
      // selection is empty.
      var syncUser = this.selectedSyncUsers.First();
      this.IsImporting = true;

      // Passes null where the import calls pass their ImportError handler.
      SynchronizationFacade.Instance.DeleteSyncUser(syncUser.Id, null).ContinueWith(task => this.OnDeleteSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportUser(SyncUserModel syncUser)
    {
      // Each import variant reports service faults through ImportError and continues on the UI
      // context into OnImportSyncUserComplete with the user's id.
      SynchronizationFacade.Instance.ImportUser(syncUser.Id, this.ImportError).ContinueWith(
        task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportUserWithDeviceAddressPersonal(SyncUserModel syncUser)
    {
      SynchronizationFacade.Instance.ImportUserWithDeviceAddressPersonal(syncUser.Id, this.selectedDeviceType.Id, this.ImportError).ContinueWith(
        task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportAdditionalDeviceAddressPersonal(SyncUserModel syncUser)
    {
      // In additional devices mode only the user's first sync device is imported.
      var syncDevice = syncUser.SyncDevices.ElementAt(0);
      SynchronizationFacade.Instance.ImportAdditionalDevicePersonal(syncUser.Id, syncDevice.Id, this.selectedDeviceType.Id, this.ImportError).ContinueWith(
        task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportAdditionalDeviceAddressShared(SyncUserModel syncUser)
    {
      var syncDevice = syncUser.SyncDevices.ElementAt(0);
      SynchronizationFacade.Instance.ImportAdditionalDeviceShared(syncUser.Id, syncDevice.Id, this.selectedDeviceType.Id, this.ImportError).ContinueWith(
        task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportUserWithDeviceAddressSharedNumber(SyncUserModel syncUser)
    {
      // Besides the device type, this variant and the Fixed and Functional ones below also send
      // the selected organization.
      SynchronizationFacade.Instance.ImportUserWithDeviceAddressSharedNumber(syncUser.Id, this.selectedDeviceType.Id, this.selectedOrganization.Id, this.ImportError).ContinueWith(
              task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportUserWithDeviceAddressFixed(SyncUserModel syncUser)
    {
      SynchronizationFacade.Instance.ImportUserWithDeviceAddressFixed(syncUser.Id, this.selectedDeviceType.Id, this.selectedOrganization.Id, this.ImportError).ContinueWith(
              task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportUserWithDeviceAddressFunctional(SyncUserModel syncUser)
    {
      SynchronizationFacade.Instance.ImportUserWithDeviceAddressFunctional(syncUser.Id, this.selectedDeviceType.Id, this.selectedOrganization.Id, this.ImportError).ContinueWith(
              task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void ImportUserWithDeviceAddressShared(SyncUserModel syncUser)
    {
      SynchronizationFacade.Instance.ImportUserWithDeviceAddressShared(syncUser.Id, this.selectedDeviceType.Id, this.ImportError).ContinueWith(
              task => this.OnImportSyncUserComplete(task, syncUser.Id), TaskScheduler.FromCurrentSynchronizationContext());
    }

    private void OnImportSyncUserComplete(Task task, int id)
    {
      // A faulted or cancelled import stops the chain. The remaining users stay selected, and only
      // IsImporting is reset.
      if (task.IsCompleted && !task.IsFaulted)
      {
        // The imported user is removed both from the page and from the pending selection, so the
        // next AddToUniteAdmin picks a different first user.
        var user = this.syncUserCollection.SingleOrDefault(
          item => item.Id == id);
        if (user != null)
        {
          this.syncUserCollection.Remove(user);
        }

        user = this.selectedSyncUsers.SingleOrDefault(item => item.Id == id);
        if (user != null)
        {
          this.selectedSyncUsers.Remove(user);
        }

        // The count follows the shrinking selection, so the can-execute checks see the remaining
        // number.
        this.selectedCount = this.selectedSyncUsers.Count;
        if (this.selectedCount > 0)
        {
          // Returns here so IsImporting stays set until the last user is done.
          this.AddToUniteAdmin();
          return;
        }

        // Runs once, after the last user of the chain has been imported.
        SynchronizationFacade.Instance.NotifySyncDone();

        // An emptied page is reloaded from the server. Otherwise the selection state is recomputed
        // for the users that are left.
        if (this.syncUserCollection.Count == 0)
        {
          this.ReSearchCommand.Execute();
        }
        else
        {
          this.RefreshSelectionStatus();
        }
      }

      this.IsImporting = false;
    }

    private void OnDeleteSyncUserComplete(Task task, int syncUserId)
    {
      try
      {
        // Same chain as import, but without the sync-done notification. An exception in this block
        // also resets IsImporting through the catch.
        if (task.IsCompleted && !task.IsFaulted)
        {
          var user = this.syncUserCollection.SingleOrDefault(
            item => item.Id == syncUserId);
          if (user != null)
          {
            this.syncUserCollection.Remove(user);
          }

          user = this.selectedSyncUsers.SingleOrDefault(item => item.Id == syncUserId);
          if (user != null)
          {
            this.selectedSyncUsers.Remove(user);
          }

          this.selectedCount = this.selectedSyncUsers.Count;
          if (this.selectedCount > 0)
          {
            // Returns before IsImporting is reset, so selection events stay ignored until the last
            // delete completes.
            this.DeleteSyncUser();
            return;
          }

          if (this.syncUserCollection.Count == 0)
          {
            this.ReSearchCommand.Execute();
          }
          else
          {
            this.RefreshSelectionStatus();
          }
        }

        this.IsImporting = false;
      }
      catch
      {
        this.IsImporting = false;
      }
    }

    private bool ImportError<T>(Exception exception, Func<FaultException<T>, string, bool> errorHandler)
    {
      // Not a FaultException of type T gives false, so the next fault type can be tried.
      var faultException = exception as FaultException<T>;
      var faultName = typeof(T).FullName;
      // The handler receives the type's short name, e.g.
      // "...ServiceFaults.UserNameNotUniqueServiceFault" becomes "UserNameNotUniqueServiceFault",
      // which BuildStatement turns into a resource key.
      return faultException != null && errorHandler(faultException, faultName.Substring(faultName.LastIndexOf('.') + 1));
    }

    private string BuildStatement(string faultName, object[] formatArgs, string statementAddition)
    {
      // The key has the form "Infrastructure.Import.<faultName>.Message". Format arguments and an
      // extra statement are optional, and the extra statement follows after one blank line.
      string str = LocalizationResource.ResourceManager.GetStringSafe("Infrastructure.Import." + faultName + ".Message");
      if (formatArgs != null)
      {
        str = string.Format(str, formatArgs);
      }

      if (statementAddition != null)
      {
        str = str + Environment.NewLine + Environment.NewLine + statementAddition;
      }

      return str;
    }

    private bool ImportError(Exception exception)
    {
      // The fault types are tried in order and the first match stops the chain. True means a
      // warning was queued, and false means the exception matched none of them.
      return ImportError<UserNameNotUniqueServiceFault>(
        exception,
        (fault, faultName) => ShowWarning(faultName))
             || ImportError<NumericalUserIdNotUniqueServiceFault>(
               exception,
               (fault, faultName) => ShowWarning(faultName))
             || ImportError<NumericalUserIdArgumentServiceFault>(
               exception,
               (fault, faultName) => ShowWarning(faultName))
             || ImportError<CallIdOccupiedByDeviceAddressServiceFault>(
               exception,
               (faultException, faultName) =>
               ShowOccupiedCallIdWarning("DeviceAddress", faultException.Detail.CallId))
             || ImportError<CallIdOccupiedByMessagingGroupServiceFault>(
               exception,
               (faultException, faultName) =>
               ShowOccupiedCallIdWarning("MessagingGroup", faultException.Detail.CallId))
             || ImportError<CallIdOccupiedByUserServiceFault>(
               exception,
               (faultException, faultName) =>
               ShowOccupiedCallIdWarning("User", faultException.Detail.CallId));
    }

    private bool ShowOccupiedCallIdWarning(string occupiedByWhat, string callId)
    {
      // The occupier kind is turned into its localized lower-case word, which is inserted after
      // the call id into the shared "UserCallIdOccupiedBySomething" message.
      occupiedByWhat = LocalizationResource.ResourceManager.GetStringSafe("Infrastructure.Import." + occupiedByWhat + ".LowerCase");
      return ShowWarning("UserCallIdOccupiedBySomething", new object[] { callId, occupiedByWhat });
    }

    private bool ShowWarning(string faultName, object[] formatArgs = null, string statementAddition = null)
    {
      // The fault is added later through the dispatcher under the "ImportFault" key, the same key
      // RefreshAdditionalInformationStatus removes. Returning true marks the exception as handled.
      Facades.Dispatcher.BeginInvoke(() => this.ServiceFaultInfoHandler.AddFault("ImportFault", ServiceFaultKind.Warning, this.BuildStatement(faultName, formatArgs, statementAddition)));
      return true;
    }
  }
}
