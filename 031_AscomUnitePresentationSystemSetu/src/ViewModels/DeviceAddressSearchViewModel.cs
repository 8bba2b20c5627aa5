/*
 * Holds the device-address search filter state (free text, chosen modules, device types with
 * category, number kinds and organizations) and publishes it as a DeviceAddressSearchEvent through
 * the Prism event aggregator. Choosing a site loads the option lists Modules,
 * DeviceTypeWithCategories and NumberTypes asynchronously from SystemSetupFacade, and the results
 * are applied back through Dispatcher.BeginInvoke. A publish is triggered by any change to the
 * three selection collections, by a new organization filter, or by SearchCommand, unless
 * DontPublishDeviceAddressFilterSearchChanged is set. Server notifications about modules or device
 * types reload the matching option list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using Ascom.Unite.UtilityLibrary.Mvvm;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
   /// <summary>
   /// MEF shares one instance of this view model among all importers, so every view that imports it
   /// reads and changes the same filter state.
   /// </summary>
   [Export]
   [PartCreationPolicy(CreationPolicy.Shared)]
   public class DeviceAddressSearchViewModel : BindableBase
   {
      private const string PageNameDevices = "Devices";

      private SiteModel? site;

      /// <summary>
      /// Selected module ids, bound through ModuleFilterIds; each change to it publishes a new
      /// search.
      /// </summary>
      private readonly ObservableCollection<int> moduleFilterIds = new ObservableCollection<int>();

      /// <summary>
      /// Selected number kinds; unlike the other two selections it holds enum values, not ids.
      /// </summary>
      private readonly ObservableCollection<DeviceAddressKindModel> numberTypeIds = new ObservableCollection<DeviceAddressKindModel>();

      private string searchText = string.Empty;

      private readonly IEventAggregator eventAggregator;
      private readonly ObservableCollection<int> deviceTypeWithCategoryFilterIds = new ObservableCollection<int>();

      private bool showPersonalNumberType;

      private bool showFunctionalNumberType;

      private bool showSharedWithUserExtensionNumberType;

      private bool showSharedWithDeviceExtensionNumberType;

      private bool showFixedNumberType;

      /// <summary>
      /// Organizations set by FilterOrganizations; when the list is empty, the published filter has
      /// no organization restriction.
      /// </summary>
      private List<OrganizationModel> filterOrganizations = new List<OrganizationModel>();

      public ObservableCollection<GenericListItem<int>> Modules { get; private set; } = new ObservableCollection<GenericListItem<int>>();

      public ObservableCollection<GenericListItem<DeviceAddressKindModel>> NumberTypes { get; private set; } = new ObservableCollection<GenericListItem<DeviceAddressKindModel>>();

      public ObservableCollection<GenericListItem<int>> DeviceTypeWithCategories { get; private set; } = new ObservableCollection<GenericListItem<int>>();

      [ImportingConstructor]
      public DeviceAddressSearchViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
      {
         // The command publishes the current filter, which is how a changed SearchText reaches
         // listeners, since setting SearchText alone does not publish.
         this.SearchCommand = new DelegateCommand(() => this.PublishDeviceAddressFilterSearchChanged());
         this.eventAggregator = eventAggregator;
         eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(this.NavigatedTo);

         // The last chosen site is applied before the CollectionChanged handlers are attached, so
         // the initial load cannot publish through them.
         this.OnSiteSelected(lastSiteSelectedEvent.Payload);

         this.moduleFilterIds.CollectionChanged += this.ModuleFilterIdsCollectionChanged;
         this.numberTypeIds.CollectionChanged += this.NumberTypeIdsCollectionChanged;
         this.deviceTypeWithCategoryFilterIds.CollectionChanged += this.DeviceTypeWithCategoryFilterIdsCollectionChanged;

         // Each notification name passed here is matched by the facade, and every listed
         // module-related notification rebuilds the module list.
         PublishSubscribeFacade.Instance.Subscribe("ModuleRoleAdded 40CDDC45-2FAF-4ADD-A382-767078008202", this.ModulesChanged);
         PublishSubscribeFacade.Instance.Subscribe("ModuleRoleDeleted 40CDDC45-2FAF-4ADD-A382-767078008202", this.ModulesChanged);
         PublishSubscribeFacade.Instance.Subscribe("ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E", this.ModulesChanged);
         PublishSubscribeFacade.Instance.Subscribe("ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301", this.ModulesChanged);
         PublishSubscribeFacade.Instance.Subscribe("ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066", this.ModulesChanged);

         // Device-type notifications rebuild both the device-type list and the number-kind list,
         // because the number kinds are derived from the device types.
         PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C", this.DeviceTypesWithCategoryChanged);
         PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", this.DeviceTypesWithCategoryChanged);
         PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC", this.DeviceTypesWithCategoryChanged);
         PublishSubscribeFacade.Instance.Subscribe("DeviceTypeWithCategorySharedUsersChanged B9ABB7EE-F8C8-4A69-90C3-EA30135280F7", this.DeviceTypesWithCategoryChanged);
      }

      public string SearchText
      {
         get => this.searchText;
         set
         {
            this.searchText = value;
            this.OnPropertyChanged(() => this.SearchText);
         }
      }

      public DelegateCommand SearchCommand { get; private set; }

      /// <summary>
      /// The setter keeps the same collection instance and replaces its contents. Clear raises a
      /// Reset, so replacing the selection publishes at least once while publishing is enabled.
      /// </summary>
      public ObservableCollection<int> ModuleFilterIds
      {
         get => this.moduleFilterIds;
         set
         {
            this.moduleFilterIds.Clear();
            this.moduleFilterIds.AddRange(value);
         }
      }

      public ObservableCollection<DeviceAddressKindModel> NumberTypeIds
      {
         get => this.numberTypeIds;
         set
         {
            this.numberTypeIds.Clear();
            this.numberTypeIds.AddRange(value);
         }
      }

      public ObservableCollection<int> DeviceTypeWithCategoryFilterIds
      {
         get => this.deviceTypeWithCategoryFilterIds;
         set
         {
            this.deviceTypeWithCategoryFilterIds.Clear();
            this.deviceTypeWithCategoryFilterIds.AddRange(value);
         }
      }

      /// <summary>
      /// A null site is ignored, and so is a site with the current site's Id. At the first call
      /// site is null, so any non-null site triggers loading.
      /// </summary>
      public void OnSiteSelected(SiteModel siteModel)
      {
         if (siteModel != null && siteModel.Id != this.site?.Id)
         {
            this.site = siteModel;
            this.Initialize();            
         }
      }

      /// <summary>
      /// The flag blocks publishing while the synchronous part of the setup runs. The lists are
      /// filled later on the dispatcher.
      /// </summary>
      private void Initialize()
      {
         this.DontPublishDeviceAddressFilterSearchChanged = true;

         this.SetupDeviceTypeWithCategoryAndNumberTypeFilters();

         SetupModuleFilters();

         this.DontPublishDeviceAddressFilterSearchChanged = false;
      }

      public void NavigatedTo(string obj)
      {
      }

      private void ClearSearchText(string searchText)
      {
         if (searchText.IsNullOrEmpty())
         {
            this.SearchText = string.Empty;
         }
      }

      /// <summary>
      /// Replaces the organization filter rather than adding to it, and publishes right away.
      /// Calling it with no arguments clears the filter.
      /// </summary>
      public void FilterOrganizations(params OrganizationModel[] orgs)
      {
         this.filterOrganizations = new List<OrganizationModel>(orgs);

         this.PublishDeviceAddressFilterSearchChanged();
      }

      private void DeviceTypeWithCategoryFilterIdsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         this.PublishDeviceAddressFilterSearchChanged();
      }

      private void ModuleFilterIdsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         this.PublishDeviceAddressFilterSearchChanged();
      }

      private void NumberTypeIdsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         this.PublishDeviceAddressFilterSearchChanged();
      }

      public bool DontPublishDeviceAddressFilterSearchChanged { get; set; }

      /// <summary>
      /// Builds the filter from the current fields at call time. OrganizationIds is null when no
      /// organization is chosen, which means no organization restriction.
      /// </summary>
      public void PublishDeviceAddressFilterSearchChanged()
      {
         if (this.DontPublishDeviceAddressFilterSearchChanged)
         {
            return;
         }

         // A department is replaced by its child organizations and is not included itself, while
         // any other organization stands for itself. For example, department D with children A and
         // B, plus A chosen directly, gives the ids A and B after Distinct.
         this.eventAggregator.GetEvent<DeviceAddressSearchEvent>().Publish(new Tuple<string, DeviceAddressSearchFilterModel>(
            this.SearchText,
            new DeviceAddressSearchFilterModel()
            {
               IncludePersonalDevicesWhenFilteringByOrganization = true,
               MemberOfModuleIds = this.moduleFilterIds,
               OrganizationIds = this.filterOrganizations.Any() ? this.filterOrganizations.SelectMany(org => org.Kind != OrganizationKindModel.Department ? Seq.One(org) : org.Organizations).Select(org => org.Id).Distinct().ToList() : null,
               DeviceTypeWithCategoryIds = this.deviceTypeWithCategoryFilterIds,
               DeviceAddressKinds = this.numberTypeIds
            }));
      }

      private void DeviceTypesWithCategoryChanged(NotificationData obj)
      {
         this.SetupDeviceTypeWithCategoryAndNumberTypeFilters();
      }

      private void SetupDeviceTypeWithCategoryAndNumberTypeFilters()
      {
         // The list is cleared at once, so the view shows no stale options while the site's device
         // types load.
         this.DeviceTypeWithCategories.Clear();

         SystemSetupFacade.Instance.GetDeviceTypeWithCategories(this.site).ContinueWith(
            task =>
            {
               // If the load fails, the list stays empty and nothing is reported.
               if (!task.IsFaulted)
               {
                  Dispatcher.BeginInvoke(
                     () =>
                     {
                        // When the user has no module ids, every device type is kept. Otherwise
                        // only types whose category belongs to one of the user's modules are kept.
                        var userModules = ClaimsIdentitySessionManager.Current.User.GetUserModuleIds();
                        var dtwcs = task.Result.Where(dtwc => !userModules.Any() || userModules.Contains(dtwc.Category.Module.Id)).ToList();

                        this.SetupDeviceKindFilters(dtwcs);

                        // The list is cleared again because another reload may have filled it
                        // after the first clear.
                        this.DeviceTypeWithCategories.Clear();
                        // Natural sort orders names by their numeric parts, so "Phone 2" comes
                        // before "Phone 10".
                        this.DeviceTypeWithCategories.AddRange(dtwcs.OrderBy(dtwc => dtwc.Name, new NaturalSortComparer()).Select(dtwc => new GenericListItem<int>(dtwc.Name, dtwc.Id)));
                     });
               }
            });
      }

      /// <summary>
      /// Offers a number kind only if at least one available device type can carry it. Each kind is
      /// added at most once, always in the order Personal, Functional, Shared,
      /// SharedWithDeviceExtension, Fixed.
      /// </summary>
      private void SetupDeviceKindFilters(List<DeviceTypeWithCategoryModel> deviceTypesWithCategories)
      {
         this.NumberTypes.Clear();

         // Personal requires a personally shared type that is not a fixed device.
         if (deviceTypesWithCategories.Any(dtwc => dtwc.ShareKind == DeviceShareKindModel.Personal && DeviceAddressViewModel.GetDeviceType(dtwc) != DeviceAddressViewModel.DeviceTypeEnum.Fixed))
         {
            this.NumberTypes.Add(new GenericListItem<DeviceAddressKindModel>(LocalizationResource.DeviceAddress_NumberPlan_PersonalNumber, DeviceAddressKindModel.Personal));
         }

         // Functional requires a type that is not shared and is none of fixed, GSM phone, mail
         // device or smart device.
         if (deviceTypesWithCategories.Any(dtwc => !dtwc.IsShared && !DeviceAddressViewModel.GetDeviceType(dtwc).In(Seq.Many(DeviceAddressViewModel.DeviceTypeEnum.Fixed, DeviceAddressViewModel.DeviceTypeEnum.GsmPhone, DeviceAddressViewModel.DeviceTypeEnum.MailDevice, DeviceAddressViewModel.DeviceTypeEnum.SmartDeviceOrMyco3))))
         {
            this.NumberTypes.Add(new GenericListItem<DeviceAddressKindModel>(LocalizationResource.DeviceAddress_NumberPlan_FunctionalNumber, DeviceAddressKindModel.Functional));

         }

         if (deviceTypesWithCategories.Any(dtwc => dtwc.ShareKind == DeviceShareKindModel.SharedWithUserPhone))
         {
            this.NumberTypes.Add(new GenericListItem<DeviceAddressKindModel>(LocalizationResource.DeviceAddress_NumberPlan_SharedPhone, DeviceAddressKindModel.Shared));
         }

         // A device-shared number is offered only for categories whose service is "WS" or "Axess".
         if (deviceTypesWithCategories.Any(dtwc => dtwc.ShareKind == DeviceShareKindModel.SharedWithDevice && dtwc.Category.Service.In(Seq.Many("WS", "Axess"))))
         {
            this.NumberTypes.Add(new GenericListItem<DeviceAddressKindModel>(LocalizationResource.DeviceAddress_NumberPlan_SharedNumber, DeviceAddressKindModel.SharedWithDeviceExtension));
         }

         if (deviceTypesWithCategories.Any(dtwc => DeviceAddressViewModel.GetDeviceType(dtwc) == DeviceAddressViewModel.DeviceTypeEnum.Fixed))
         {
            this.NumberTypes.Add(new GenericListItem<DeviceAddressKindModel>(LocalizationResource.DeviceAddress_NumberPlan_Fixed, DeviceAddressKindModel.Fixed));
         }
      }

      public void ModulesChanged(NotificationData obj)
      {
         this.SetupModuleFilters();
      }

      private void SetupModuleFilters()
      {
         this.Modules.Clear();

         // The module list is filled the same way: cleared now, then refilled on the dispatcher if
         // the load succeeds.
         SystemSetupFacade.Instance.GetModules(this.site).ContinueWith(
            task =>
            {
               if (!task.IsFaulted)
               {
                  Dispatcher.BeginInvoke(
                     () =>
                     {
                        this.Modules.Clear();
                        // The placeholder entry with id 0 always comes first, so "no module" can
                        // be chosen as a filter value.
                        this.Modules.Add(new GenericListItem<int>("-- No module --", 0));
                        // Only personal, unassigned and extrusion modules are offered; any other
                        // module kind returned for the site is left out.
                        this.Modules.AddRange(task.Result.Where(module => module.Kind == ModuleKind.Personal || module.Kind == ModuleKind.Unassigned || module.Kind == ModuleKind.ExtrusionModule).Select(module => new GenericListItem<int>(module.Name, module.Id)));
                     });
               }
            });
      }
   }
}
