/*
 * Keeps the list of device types paired with categories for the selected site in step with the
 * server through SystemSetupFacade, and lets the user add, edit and delete entries. The
 * constructor hooks site selection and publish/subscribe topics, loads the last selected site and
 * then the categories, so that server-side changes reload the list. Each listed model's
 * PropertyChanged is wired to OnDeviceTypeCategoryChanged, which sends edits to the server. The
 * shared nonUserUpdate flag is raised whenever the code itself writes to models, so those writes
 * are not sent back as updates. Choosing the shared-with-device-extension share kind is first
 * checked against module capabilities, which are fetched once per module and cached.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Converters;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Services.DataContracts.Extensions;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;

    using Dispatcher = Facades.Dispatcher;

    #endregion

    /// <summary>
    /// MEF hands out a single shared instance, so the constructor's subscriptions exist once per
    /// container rather than once per view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeviceTypeWithCategoriesViewModel : BindableBase
    {
        /// <summary>
        /// Property names that OnDeviceTypeCategoryChanged compares against PropertyName; nameof
        /// yields only the member name, so NameField is "Name" and matches the model's Name
        /// property.
        /// </summary>
        private const string NameField = nameof(SiteModel.Name);
        private const string DeviceTypeField = nameof(DeviceTypeWithCategoryModel.DeviceType);
        private const string CategoryField = nameof(DeviceTypeWithCategoryModel.Category);
        private const string IsSharedField = nameof(DeviceTypeWithCategoryModel.IsShared);
        private const string IsInformationalField = nameof(DeviceTypeWithCategoryModel.IsInformational);
        /// <summary>
        /// Bound list of UI wrappers whose models have OnDeviceTypeCategoryChanged attached; every
        /// path that clears it detaches those handlers first.
        /// </summary>
        private readonly ObservableCollection<DeviceTypeWithCategoryUiModel> deviceTypesWithCategories = new ObservableCollection<DeviceTypeWithCategoryUiModel>();
        /// <summary>
        /// Categories of the selected site, replaced in place by RefreshCategories; used to
        /// validate Add and to find a module by IP in ModuleSupportsSharedWithDeviceExtension.
        /// </summary>
        private readonly ObservableCollection<CategoryModel> categories = new ObservableCollection<CategoryModel>();
        /// <summary>
        /// Capabilities by module Id, filled lazily by AssertModuleCapabilities; a module found
        /// here is not fetched again.
        /// </summary>
        private readonly Dictionary<int, CapabilityModel> moduleCapabilities = new Dictionary<int, CapabilityModel>();

        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
        /// <summary>
        /// True while the code itself changes models or the list, so OnDeviceTypeCategoryChanged
        /// ignores the resulting PropertyChanged events.
        /// </summary>
        private bool nonUserUpdate;

        /// <summary>
        /// Set only in Refresh and passed to every facade call and UI wrapper; null until a site
        /// has been selected.
        /// </summary>
        private SiteModel selectedSite;

        [ImportingConstructor]
        public DeviceTypeWithCategoriesViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
        {
            // Later site selections made elsewhere reload this view model through SiteChanged.
            eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(this.SiteChanged);
            // Add checks in three stages, each ending in a warning dialog: no categories at all,
            // none matching the device type, or none whose module the current user may access.
            // Only then is an entry created.
            this.AddCommand = new DelegateCommand<DeviceTypeUiModel>(
                deviceType =>
                {
                    if (!this.categories.Any())
                    {
                        var maxConfiguration = string.Format(this.resourceManager.GetStringSafe("DeviceTypeWithCategoriesEmpty"), deviceType.Services);
                        this.ShowErrorDialog(maxConfiguration);
                        return;
                    }

                    if (!this.categories.FilterByDeviceType(deviceType).Any())
                    {
                        // The plural resource key is used when the device type has more than one
                        // service; services are sorted and joined with ", ", so {"WS", "DECT"}
                        // gives "DECT, WS".
                        var errorMessage = deviceType.Services.Count > 1 ?
                            string.Format(this.resourceManager.GetStringSafe("DeviceTypeWithCategoriesNoSuitableServicesError"), deviceType.Services.OrderBy(s => s).Aggregate((accumulator, piece) => accumulator + ", " + piece)) :
                            string.Format(this.resourceManager.GetStringSafe("DeviceTypeWithCategoriesNoSuitableServiceError"), deviceType.Services.OrderBy(s => s).Aggregate((accumulator, piece) => accumulator + ", " + piece));
                        this.ShowErrorDialog(errorMessage);
                        return;
                    }

                    // Same device-type filter as above, then narrowed to modules the current user
                    // has access to.
                    var userCategories = this.GetUserCategories(this.categories.FilterByDeviceType(deviceType)).ToList();
                    if (!userCategories.Any())
                    {
                        var errorMessage = deviceType.Services.Count > 1 ?
                            string.Format(this.resourceManager.GetStringSafe("DeviceTypeWithCategoriesNoSuitableServicesError"), deviceType.Services.OrderBy(s => s).Aggregate((accumulator, piece) => accumulator + ", " + piece)) :
                            string.Format(this.resourceManager.GetStringSafe("DeviceTypeWithCategoriesNoSuitableServiceError"), deviceType.Services.OrderBy(s => s).Aggregate((accumulator, piece) => accumulator + ", " + piece));
                        this.ShowErrorDialog(errorMessage);
                        return;
                    }

                    // The new entry takes the device type's name and the first accessible
                    // category; the user can change these later through the edit path.
                    var model = new DeviceTypeWithCategoryModel
                    {
                        DeviceType = deviceType,
                        Name = deviceType.Name,
                        Category = userCategories.First()
                    };

                    // The continuation runs on the captured synchronization context so the bound
                    // collection changes on the UI thread; the model returned by the server, not
                    // the local one, is listed and hooked for edits.
                    SystemSetupFacade.Instance.AddDeviceTypeWithCategory(model).ContinueWith(
                        task =>
                        {
                            this.DeviceTypesWithCategories.Add(new DeviceTypeWithCategoryUiModel(task.Result, this.selectedSite));
                            task.Result.PropertyChanged += this.OnDeviceTypeCategoryChanged;
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
                });

            // Fills the list for the site carried in the last selection event's payload, before
            // any new SiteSelectedEvent arrives.
            this.SiteChanged(lastSiteSelectedEvent.Payload);

            // Category changes are handled only for the currently selected site: categories are
            // reloaded and pushed into existing items, then the list itself is reloaded.
            PublishSubscribeFacade.Instance.Subscribe(
                "Cateogories updated 34AFE3E8-2230-4C48-B1E1-C6EC8813C58B",
                data =>
                {
                    if (this.selectedSite != null && CategoryNotification.Parse(data).SiteId == this.selectedSite.Id)
                    {
                        this.RefreshCategories(true);
                        // Queued on the dispatcher so the bound collection is touched there.
                        Dispatcher.BeginInvoke(this.RefreshDeviceTypeWithCategories);
                    }
                }, false);

            //// When a device type with category is deleted we're no longer able to check which site this device type belongs
            //// to, so we just refresh the list unconditionally when we are notified that we should (independently of which
            //// site it belonged to)
            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC",
                data =>
                {
                    Dispatcher.BeginInvoke(this.RefreshDeviceTypeWithCategories);
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C",
                data =>
                {
                    // Added and Updated notifications from this same session are skipped, since
                    // Add has already listed the server's result and edits are projected back onto
                    // the model directly.
                    var owner = ClaimsIdentitySessionManager.Current.OriginatorId;
                    if (data.OriginatorId != owner)
                    {
                        Dispatcher.BeginInvoke(this.RefreshDeviceTypeWithCategories);
                    }
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7",
                data =>
                {
                    var owner = ClaimsIdentitySessionManager.Current.OriginatorId;
                    if (data.OriginatorId != owner)
                    {
                        Dispatcher.BeginInvoke(this.RefreshDeviceTypeWithCategories);
                    }
                }, false);

            // Module added, updated and deleted notifications each reload the list
            // unconditionally, whatever site the module belongs to.
            PublishSubscribeFacade.Instance.Subscribe(
                "ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066",
                data =>
                {
                    Dispatcher.BeginInvoke(this.RefreshDeviceTypeWithCategories);
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E",
                data =>
                {
                    Dispatcher.BeginInvoke(this.RefreshDeviceTypeWithCategories);
                }, false);

            PublishSubscribeFacade.Instance.Subscribe(
                "ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301",
                data =>
                {
                    Dispatcher.BeginInvoke(this.RefreshDeviceTypeWithCategories);
                }, false);

            // Initial category load with false, so existing items are not given new category
            // lists; selectedSite is whatever the last-selection payload set, possibly null.
            this.RefreshCategories(false);
        }

        /// <summary>
        /// Keeps only categories whose module the current user has access to, returned as a
        /// materialized list.
        /// </summary>
        private IEnumerable<CategoryModel> GetUserCategories(ObservableCollection<CategoryModel> filteredCategories)
        {
            return filteredCategories.Where(category => ClaimsIdentitySessionManager.Current.User.HasAccessToModule(category.Module.Id)).ToList();
        }

        public DelegateCommand<DeviceTypeUiModel> AddCommand { get; private set; }

        public ObservableCollection<DeviceTypeWithCategoryUiModel> DeviceTypesWithCategories
        {
            get
            {
                return this.deviceTypesWithCategories;
            }
        }

        public DeviceTypeWithCategoryModel DeviceTypeToDelete { get; set; }

        /// <summary>
        /// Handler for SiteSelectedEvent, also called once from the constructor.
        /// </summary>
        public void SiteChanged(SiteModel site)
        {
            this.Refresh(site);
        }

        /// <summary>
        /// Reloads categories for selectedSite; with true, also passes the new list to each UI item
        /// while nonUserUpdate is raised, so model changes caused by that are not sent to the
        /// server.
        /// </summary>
        public void RefreshCategories(bool refreshDeviceTypeWithCategoryCollection)
        {
            SystemSetupFacade.Instance.GetCategoriesBySite(this.selectedSite).ContinueWith(
                task =>
                {
                    // The continuation has no scheduler of its own, so the work is marshalled to
                    // the dispatcher before touching the bound collections.
                    Dispatcher.BeginInvoke(
                        () =>
                        {
                            // A failed or cancelled load returns before Clear, so the previous
                            // list is kept.
                            if (task.Exception != null || task.IsCanceled)
                            {
                                return;
                            }

                            // Clear plus AddRange replaces the contents while keeping the same
                            // collection instance that filtering and bindings use.
                            this.categories.Clear();
                            this.categories.AddRange(task.Result);

                            if (!refreshDeviceTypeWithCategoryCollection)
                            {
                                return;
                            }

                            this.nonUserUpdate = true;
                            foreach (var deviceTypesWithCategory in this.deviceTypesWithCategories)
                            {
                                // Every item receives the full list for the site.
                                deviceTypesWithCategory.RefreshCategories(task.Result);
                            }

                            this.nonUserUpdate = false;
                        });
                });
        }

        /// <summary>
        /// Asks for confirmation naming the entry, then requests deletion; the list is not changed
        /// here, removal shows up through the DeviceTypeWithCategoryDeleted notification, which
        /// reloads the list.
        /// </summary>
        public void ExecuteDeleteClick(DeviceTypeWithCategoryModel model)
        {
            // The statement and question are passed as ToString method groups, so the dialog
            // helper receives functions that produce the text.
            CommonDialogHelpers.ShowConfirmationDialog(this.resourceManager, "DeviceType.Confirmation.Delete.Title", String.Format(this.resourceManager.GetStringSafe("DeviceType.Confirmation.Delete.StatementTemplate"), model.Name).ToString, this.resourceManager.GetStringSafe("DeviceType.Confirmation.Delete.Question").ToString, result =>
            {
                // The result is a nullable bool; only an explicit true deletes, while false or
                // null does nothing.
                if (result.HasValue && result.Value)
                {
                    SystemSetupFacade.Instance.DeleteDeviceTypeWithCategory(model.Id, this.selectedSite).ContinueWith(task =>
                    {
                        // Only the fault reporting that device addresses still use this entry
                        // leads to a dialog; other failures show nothing here.
                        if (task.IsFaulted && task.Exception != null && task.Exception.InnerException is FaultException<DeviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault>)
                            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "DeviceType.Confirmation.Delete.Title", "DeviceType.Delete.Error.DeviceInUse", ModalDialogIconType.Warning);
                    });
                }
            });
        }

        /// <summary>
        /// Reloads the whole list for the current site; handlers come off the old models first so
        /// replaced models no longer send updates.
        /// </summary>
        private void RefreshDeviceTypeWithCategories()
        {
            foreach (var deviceType in this.DeviceTypesWithCategories)
            {
                deviceType.Model.PropertyChanged -= this.OnDeviceTypeCategoryChanged;
            }

            SystemSetupFacade.Instance.GetDeviceTypeWithCategories(this.selectedSite).ContinueWith(
                task =>
                {
                    Dispatcher.BeginInvoke(
                        () =>
                        {
                            // Cleared and rebuilt from the server result in one dispatched step,
                            // then each new model is hooked for edits.
                            this.DeviceTypesWithCategories.Clear();
                            this.DeviceTypesWithCategories.AddRange(task.Result.Select(deviceType => new DeviceTypeWithCategoryUiModel(deviceType, this.selectedSite)));
                            foreach (var deviceType in this.DeviceTypesWithCategories)
                            {
                                deviceType.Model.PropertyChanged += this.OnDeviceTypeCategoryChanged;
                            }
                        });
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Switches to a site; a null site is stored, but the list is left as it was.
        /// </summary>
        private void Refresh(SiteModel site)
        {
            this.selectedSite = site;

            if (this.selectedSite != null)
            {
                // Raised before clearing so nothing that fires during the reload is sent as an
                // update; lowered again once the load continuation has finished.
                this.nonUserUpdate = true;

                foreach (var deviceType in this.DeviceTypesWithCategories)
                {
                    deviceType.Model.PropertyChanged -= this.OnDeviceTypeCategoryChanged;
                }

                // Cleared synchronously so the old site's entries disappear at once; the
                // continuation below only appends.
                this.DeviceTypesWithCategories.Clear();

                var deviceTypeWithCategoryTask = SystemSetupFacade.Instance.GetDeviceTypeWithCategories(this.selectedSite).ContinueWith(
                    task =>
                    {
                        this.DeviceTypesWithCategories.AddRange(task.Result.Select(deviceType => new DeviceTypeWithCategoryUiModel(deviceType, this.selectedSite)));
                        foreach (var deviceType in this.DeviceTypesWithCategories)
                        {
                            deviceType.Model.PropertyChanged += this.OnDeviceTypeCategoryChanged;
                        }
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());

                // Waits for the load continuation, not just the fetch, before lowering
                // nonUserUpdate; the lambda returns the assigned false.
                Task.Factory.ContinueWhenAll(
                    new[] { deviceTypeWithCategoryTask },
                    tasks => { return this.nonUserUpdate = false; });
            }
        }

        /// <summary>
        /// Sends a user edit to the server. Only DeviceTypeWithCategoryModel senders and the five
        /// tracked property names count; a change to ShareKind alone sends nothing. On failure the
        /// stored record is fetched and copied back under nonUserUpdate; on success the server's
        /// result is projected onto the model.
        /// </summary>
        private void OnDeviceTypeCategoryChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (this.nonUserUpdate)
            {
                // nothing to do
                return;
            }

            var model = sender as DeviceTypeWithCategoryModel;
            if (model != null)
            {
                switch (propertyChangedEventArgs.PropertyName)
                {
                    case NameField:
                    case DeviceTypeField:
                    case CategoryField:
                    case IsSharedField:
                    case IsInformationalField:

                        // The Task is created unstarted; the update runs only if
                        // AssertModuleCapabilities calls Start on it.
                        this.AssertModuleCapabilities(model, new Task(
                            () =>
                            {
                                SystemSetupFacade.Instance.UpdateDeviceTypeWithCategory(model).ContinueWith(
                                    task =>
                                    {
                                        // Any status other than RanToCompletion, faulted or
                                        // cancelled, counts as a failed update.
                                        if (task.Status != TaskStatus.RanToCompletion)
                                        {
                                            // the update failed, show the stored values again
                                            SystemSetupFacade.Instance.GetDeviceTypeWithCategory(model.Id, this.selectedSite).ContinueWith(
                                                getTask =>
                                                {
                                                    // Raised while copying the stored values so each
                                                    // setter's PropertyChanged does not start another
                                                    // update.
                                                    this.nonUserUpdate = true;
                                                    model.Category = getTask.Result.Category;
                                                    model.DeviceType = getTask.Result.DeviceType;
                                                    model.HasDeviceAddresses = getTask.Result.HasDeviceAddresses;
                                                    model.Id = getTask.Result.Id;
                                                    model.IsShared = getTask.Result.IsShared;
                                                    model.ShareKind = getTask.Result.ShareKind;
                                                    model.IsInformational = getTask.Result.IsInformational;
                                                    model.Name = getTask.Result.Name;

                                                    this.nonUserUpdate = false;
                                                },
                                                TaskScheduler.FromCurrentSynchronizationContext());
                                        }
                                        else
                                        {
                                            // The callback sets nonUserUpdate to whatever value
                                            // the converter passes, letting it silence the update
                                            // handler while it writes.
                                            DeviceTypeWithCategoryConverter.Project(task.Result, model, protect => { this.nonUserUpdate = protect; });
                                        }
                                    });
                            }));

                        break;
                }
            }
        }

        /// <summary>
        /// Starts the pending update at once unless the share kind is shared-with-device-extension
        /// and the module is not known to support it. Without a module, or with capabilities
        /// already cached and insufficient, it warns and resets the share kind. Otherwise it
        /// fetches and caches the capability, checks again, then starts the update or warns; if the
        /// fetch faults, nothing happens and the update never runs. Example: module 4 not cached,
        /// user API versions 6 and 7 fetched, so a WS category starts the update while DECT warns.
        /// </summary>
        private void AssertModuleCapabilities(DeviceTypeWithCategoryModel model, Task deviceTypeWithCategoryTask)
        {
            ModuleModel moduleToCheck;

            // Not shared with device extension, or the module already supports it
            if (model.ShareKind != DeviceShareKindModel.SharedWithDeviceExtension || this.ModuleSupportsSharedWithDeviceExtension(model, out moduleToCheck))
            {
                deviceTypeWithCategoryTask.Start();
                return;
            }
            
            // moduleToCheck can be null if no module matches the category's IP
            if (moduleToCheck == null || this.moduleCapabilities.ContainsKey(moduleToCheck.Id))
            {
                this.WarnAboutUserApiVersion7NeededAndResetShareKind(model);
                return;
            }
            
            SystemSetupFacade.Instance.GetCapability(moduleToCheck).ContinueWith(
                task =>
                    {
                        if (!task.IsFaulted)
                        {
                            // Cached before the re-check so the re-check can read it, and later
                            // edits on the same module skip the fetch.
                            this.moduleCapabilities[moduleToCheck.Id] = task.Result;
                            // The out argument reassigns the captured moduleToCheck to the module
                            // the re-check used.
                            if (!this.ModuleSupportsSharedWithDeviceExtension(model, out moduleToCheck))
                            {
                                WarnAboutUserApiVersion7NeededAndResetShareKind(model);
                                return;    
                            }

                            deviceTypeWithCategoryTask.Start();
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Decides whether the category's module allows sharing with device extension and reports,
        /// through moduleToCheck, which module's capabilities that depends on.
        /// </summary>
        private bool ModuleSupportsSharedWithDeviceExtension(DeviceTypeWithCategoryModel model, out ModuleModel moduleToCheck)
        {
            moduleToCheck = model.Category.Module;
            if (model.Category.Module.Kind == ModuleKind.Generic && model.Category.Ip == "0.0.0.0")
            {
                // Axess, DECT, WS and WLAN can use shared with device extension with the generic module
                return model.Category.Service.Equals("Axess", StringComparison.OrdinalIgnoreCase) ||
                       model.Category.Service.Equals("DECT", StringComparison.OrdinalIgnoreCase) ||
                       model.Category.Service.Equals("WS", StringComparison.OrdinalIgnoreCase) ||
                       model.Category.Service.Equals("WLAN", StringComparison.OrdinalIgnoreCase);
            }

            if (model.Category.Ip != "0.0.0.0" && model.Category.Ip != "127.0.0.1")
            {
                var nonZeroOrLocalForModule = this.categories.Where(c => c.Module.Ip == model.Category.Ip).FirstOrDefault();
                moduleToCheck = nonZeroOrLocalForModule?.Module;
                if (moduleToCheck == null)
                {
                    return false;
                }
            }

            // DECT and WLAN need a user API of version 8 or higher and WS version 7 or higher;
            // with no cached capability the answer is false, which leads AssertModuleCapabilities
            // to fetch one.
            if (model.Category.Service.Equals("DECT", StringComparison.OrdinalIgnoreCase) || model.Category.Service.Equals("WLAN", StringComparison.OrdinalIgnoreCase))
            {
                if (this.moduleCapabilities.ContainsKey(moduleToCheck.Id))
                {
                    return this.moduleCapabilities[moduleToCheck.Id].Api.User.Any(api => api.Version >= 8);
                }

                return false;
            }

            if (model.Category.Service.Equals("WS", StringComparison.OrdinalIgnoreCase))
            {
                if (this.moduleCapabilities.ContainsKey(moduleToCheck.Id))
                {
                    return this.moduleCapabilities[moduleToCheck.Id].Api.User.Any(api => api.Version >= 7);
                }

                return false;
            }

            // Any other service does not support sharing with device extension.
            return false;
        }

        /// <summary>
        /// Shows the unsupported-module warning and gives the dialog a callback that resets the
        /// share kind.
        /// </summary>
        private void WarnAboutUserApiVersion7NeededAndResetShareKind(DeviceTypeWithCategoryModel model)
        {
            CommonDialogHelpers.ShowInformationDialog(
                this.resourceManager,
                "DeviceTypeWithCategoryModuleDoesNotSupportSharedWithDeviceExtension_Title",
                "DeviceTypeWithCategoryModuleDoesNotSupportSharedWithDeviceExtension_Statement",
                ModalDialogIconType.Warning,
                () =>
                {
                    // ShareKind is not a tracked field, so this reset sends no update.
                    model.ShareKind = DeviceShareKindModel.NotShared;
                });
        }

        /// <summary>
        /// Shows a warning under the fixed unable-to-create title, with the already formatted
        /// message wrapped in a function.
        /// </summary>
        private void ShowErrorDialog(string errorMessage)
        {
            CommonDialogHelpers.ShowInformationDialog(
                    this.resourceManager,
                    "DeviceTypeWithCategoryUnableToCreateErrorTitle",
                    () => errorMessage,
                    ModalDialogIconType.Warning);
        }
    }
}
