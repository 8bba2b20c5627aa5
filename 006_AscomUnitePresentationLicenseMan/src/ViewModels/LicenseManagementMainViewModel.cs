/*
 * Drives the license management screen by loading licensed products from the licensing facade,
 * grouping them by product name into ProductGroup rows and showing them through Products. The
 * first load starts in the constructor. Refresh reruns it after an upload, after a confirmed
 * delete, and on utilization, module-added or module-deleted notifications. Each load fetches
 * products and hands them to AddProductGroups, which rebuilds the rows under a one-slot semaphore,
 * merges paired device-count entries and publishes LicenseStatusChangedEvent. IsBusy is raised
 * before each fetch and lowered only when AddProductGroups finishes.
 */
#region Imports

using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Events;

#endregion

namespace Ascom.Unite.Presentation.LicenseManagement.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;
    using EventAggregator = Prism.Events.EventAggregator;
    using IModuleManager = Prism.Modularity.IModuleManager;
    using System.ServiceModel;
    using Prism.Commands;
    using Prism.Mvvm;
    using Prism.Regions;
    using Prism.Events;
    using Common;
    using Common.CompositeEvents;
    using Microsoft.Win32;
    using Models;

    /// <summary>
    ///   ViewModel for license management main view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LicenseManagementMainViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware
    {
        /// <summary>
        /// The bound collection is never replaced; AddProductGroups empties and refills it at the
        /// end of each rebuild.
        /// </summary>
        private readonly ObservableCollection<ProductGroup> products = new ObservableCollection<ProductGroup>();

        private readonly IEventAggregator eventAggregator;

        #region Members

        /// <summary>
        /// Set true before each fetch and false only in the finally block of AddProductGroups.
        /// </summary>
        private bool isBusy;

        /// <summary>
        /// Initialize and Refresh do not await AddProductGroups, so this one-slot gate makes a
        /// later rebuild wait until the earlier one releases it.
        /// </summary>
        private readonly SemaphoreSlim RefreshProductsLock = new SemaphoreSlim(1);

        /// <summary>
        /// Site whose modules AddProductGroups queries; replaced on each SiteSelectedEvent.
        /// </summary>
        private SiteModel site;
       
        #endregion

        /// <summary>
        /// True only while Refresh awaits the facade, so a second Refresh in that window returns at
        /// once.
        /// </summary>
        private bool isRefreshing;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManagementMainViewModel" /> class.
        /// </summary>
        [ImportingConstructor]
        public LicenseManagementMainViewModel(IEventAggregator eventAggregator, LastSiteSelectedEvent lastSiteSelectedEvent)
        {
            this.eventAggregator = eventAggregator;
            // Starts from the last selected site and follows later selections, as this instance is
            // shared.
            site = lastSiteSelectedEvent.Payload;
            this.eventAggregator.GetEvent<SiteSelectedEvent>().Subscribe(selectedSite => site = selectedSite);

          
            // Reads the chosen PDF whole into a byte array and passes it to ImportLicense. A
            // cancelled dialog still calls Refresh, so the list reloads either way.
            this.UploadCommand = new DelegateCommand(
                () =>
                    {
                        var dlg = new OpenFileDialog { Filter = "PDF Document|*.pdf" };
                        if (dlg.ShowDialog() == true)
                        {
                            using (var streamReader = new System.IO.FileStream(dlg.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            {
                                var license = new byte[streamReader.Length];
                                streamReader.Read(license, 0, (int)streamReader.Length);

                                // Refresh runs after the import task completes, on the
                                // synchronization context captured when the command ran.
                                LicensingFacade.Instance
                                               .ImportLicense(license, exception =>
                                                   {
                                                       // The three invalid-license faults (content, format
                                                       // and signature) share one message and are claimed
                                                       // by returning true; any other exception returns
                                                       // false.
                                                       if (exception is FaultException<InvalidLicenseContentServiceFault> || exception is FaultException<InvalidLicenseFormatServiceFault> || exception is FaultException<InvalidLicenseSignatureServiceFault>)
                                                       {
                                                           // Show error
                                                           CommonDialogHelpers.ShowInformationDialog(
                                                               () => "Invalid license content", 
                                                               () => "The license does not contain valid content.", 
                                                               ModalDialogIconType.Error);
                                                           return true;
                                                       }

                                                       return false;
                                                   })
                                               .ContinueWith(ret => this.Refresh(), TaskScheduler.FromCurrentSynchronizationContext());
                            }
                        }
                        else
                        {
                            this.Refresh();
                        }
                    });

          
            // Deletes by LicenseId only when the confirmation dialog returns true, then reloads on
            // the UI context. The can-execute predicate disables the command for a null group or a
            // LicenseId of zero or less.
            this.DeleteCommand = new DelegateCommand<ProductGroup>(
                productGroup =>
                {
                    CommonDialogHelpers.ShowConfirmationDialog(
                        "Delete license",
                        string.Format(CultureInfo.CurrentCulture, "The license '{0}' will be deleted.", productGroup.Name),
                        "Do you want to continue?",
                        result =>
                        {
                            if (result == true)
                            {
                                LicensingFacade.Instance.DeleteLicense(productGroup.LicenseId)
                                               .ContinueWith(ret => this.Refresh(), TaskScheduler.FromCurrentSynchronizationContext());
                            }
                        });
                },
                productGroup => productGroup != null && productGroup.LicenseId > 0);
            // Utilization notifications go through UtilizationChanged, while module additions and
            // deletions call Refresh directly. The topic strings are passed to the facade as they
            // stand.
            PublishSubscribeFacade.Instance.Subscribe("LicenseUtilizationChanged c2655706-972c-4495-85c9-97ffc124f6e0", UtilizationChanged, false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E", task => Refresh(), false);
            PublishSubscribeFacade.Instance.Subscribe("ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301", task => Refresh(), false);

            // Initialize is async void, so the constructor returns before the first load finishes.
            this.Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or Sets the product groups
        /// </summary>
        public ObservableCollection<ProductGroup> Products
        {
            get
            {
                return this.products;
            }
        }

        public DelegateCommand UploadCommand { get; private set; }

        public DelegateCommand<ProductGroup> DeleteCommand { get; private set; }
        #endregion
        #region Implementation of IConfirmNavigationRequest

        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            // Raising the change notification lets bound busy indicators follow each load.
            private set
            {
                this.isBusy = value;
                this.OnPropertyChanged(() => this.IsBusy);
            }
        }

        /// <summary>
        /// Leaving the view is always approved.
        /// </summary>
        public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
        {
            continuationCallback(true);
        }
        #endregion

        #region Implementation of INavigationAware

        /// <summary>
        /// Returns true if this instance is the target of navigation.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes the region reuse this shared instance for every navigation
            // request.
            return true;
        }

        /// <summary>
        /// Called when [navigated from].
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Announces leaving the view with a fixed string; OnNavigatedTo sends the matching
            // arrival string.
            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Publish("LicenseManagement_NavigatedFrom");
        }

        /// <summary>
        /// Called when [navigated to].
        /// </summary>
        /// <param name="navigationContext">The navigation context.</param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Publish("LicenseManagement_NavigatedTo");
        }
        #endregion

        #region ProductGroups
        /// <summary>
        /// Adds the product groups.
        /// </summary>
        /// <param name="licensedProducts">The licensed products.</param>
        private async void AddProductGroups(IEnumerable<LicensedProduct> licensedProducts)
        {
            // Rows are built apart and copied into Products only at the end.
            var newProductList = new ObservableCollection<ProductGroup>();

            await RefreshProductsLock.WaitAsync();

            try
            {
                // If no module is found for the site, every group is marked as passing the module
                // key constraint (see the ProductGroup constructor call below).
                var servicePresent = (await SystemSetupFacade.Instance.GetModules(site)).ToList().Any();
                // Products that share a name form one group. Its entries are every product's
                // entries in key order, flattened to values, while the id, site and flags come
                // from the first product.
                foreach (var g in licensedProducts.GroupBy(p => p.Name))
                {
                    var licenseEntries = g.SelectMany(prod => prod.LicenseEntries.OrderBy(e => e.Key)).Select(p2 => p2.Value).ToList();


                    // Combine msgdev licenses
                    var legacyGluonMsgdevEntry = licenseEntries.FirstOrDefault(l => l.Name == "nLegacyMsgdev");
                    var ciscoGluonMsgdevEntry = licenseEntries.FirstOrDefault(l => l.Name == "nCiscoMsgdev");

                    // When both msgdev entries exist, the legacy entry shows their combined totals
                    // and the Cisco entry is dropped. An empty or hidden Value counts as 0, and an
                    // empty ConsumedCount counts as 0. For example, legacy Value "10" visible,
                    // Cisco Value "5" hidden, and ConsumedCount "3" and "" give ValuePresentation
                    // "10" and ConsumedCount "3". The legacy label gains " / Cisco" even when
                    // there is no Cisco entry.
                    if (legacyGluonMsgdevEntry != null)
                    {
                        legacyGluonMsgdevEntry.Presentation += " / Cisco";
                        if (ciscoGluonMsgdevEntry != null)
                        {
                            var gluonMsgDevValue = Convert.ToInt32(legacyGluonMsgdevEntry.Value == string.Empty || legacyGluonMsgdevEntry.Visibility == false ? "0" : legacyGluonMsgdevEntry.Value) +
                                                   Convert.ToInt32(ciscoGluonMsgdevEntry.Value == string.Empty || ciscoGluonMsgdevEntry.Visibility == false ? "0" : ciscoGluonMsgdevEntry.Value);
                            var gluonMsgDevConsumedCount = Convert.ToInt32(legacyGluonMsgdevEntry.ConsumedCount == string.Empty ? "0" : legacyGluonMsgdevEntry.ConsumedCount) +
                                                           Convert.ToInt32(ciscoGluonMsgdevEntry.ConsumedCount == string.Empty ? "0" : ciscoGluonMsgdevEntry.ConsumedCount);
                            legacyGluonMsgdevEntry.ValuePresentation = gluonMsgDevValue.ToString();
                            legacyGluonMsgdevEntry.ConsumedCount = gluonMsgDevConsumedCount.ToString();
                            licenseEntries = licenseEntries.Where(l => l.Name != "nCiscoMsgdev").ToList();
                        }
                    }

                    // Combine S900 licenses
                    var extMsgdevEntry = licenseEntries.FirstOrDefault(l => l.Name == "nExtMsgdev");
                    var s900DevEntry = licenseEntries.FirstOrDefault(l => l.Name == "nS900dev");
                    // When present, the extended msgdev entry absorbs the S900 entry. Values add
                    // under the same empty-or-hidden-as-0 rule, but ConsumedCount comes from the
                    // extended entry alone. For example, visible Values "20" and "4" with
                    // ConsumedCount "7" and "2" give ValuePresentation "24" and ConsumedCount "7".
                    if (extMsgdevEntry != null)
                    {
                        extMsgdevEntry.Presentation += " / S900";
                        var s900DevValue = Convert.ToInt32(extMsgdevEntry.Value == string.Empty || extMsgdevEntry.Visibility == false ? "0" : extMsgdevEntry.Value);
                        if (s900DevEntry != null)
                        {
                            s900DevValue += Convert.ToInt32(s900DevEntry.Value == string.Empty || s900DevEntry.Visibility == false ? "0" : s900DevEntry.Value);
                        }

                        var s900DevConsumedCount = Convert.ToInt32(extMsgdevEntry.ConsumedCount == string.Empty ? "0" : extMsgdevEntry.ConsumedCount);
                        extMsgdevEntry.ValuePresentation = s900DevValue.ToString();
                        extMsgdevEntry.ConsumedCount = s900DevConsumedCount.ToString();
                        licenseEntries = licenseEntries.Where(l => l.Name != "nS900dev").ToList();
                    }

                    // The module key flag is true when the site has no modules; otherwise it is
                    // the first product's own flag.
                    newProductList.Add(new ProductGroup(g.First().Name, g.First().LicenseId, g.First().LicenseLastValidationResult, g.First().SiteId, licenseEntries, servicePresent == false || g.First().ModuleKeyConstraintValidated));
                }

                // Publishes true when any group whose last validation passed has a visible entry
                // of software type "3E", after reloading the application's licensed products if it
                // implements ILicensedApplication. Otherwise it publishes false.
                if (newProductList.Any(p => p.LastValidationResult && p.VisibleLicenseEntries.Any(le => le.SoftwareType == "3E")))
                {
                    var application = System.Windows.Application.Current as ILicensedApplication;
                    if (application != null)
                    {
                        await application.ReloadLicensedProducts();
                    }

                    this.eventAggregator.GetEvent<LicenseStatusChangedEvent>().Publish(true);
                }
                else
                {
                    this.eventAggregator.GetEvent<LicenseStatusChangedEvent>().Publish(false);
                }
            }
            finally
            {
                // This block runs even if the work above throws. Products then receives the groups
                // built so far, IsBusy is cleared and the gate is released.
                this.products.Clear();
                this.products.AddRange(newProductList);
                this.IsBusy = false;
                this.RefreshProductsLock.Release();
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Unlike Refresh, this does not set isRefreshing, so a Refresh triggered during the first
        /// load is not skipped.
        /// </summary>
        private async void Initialize()
        {
            this.IsBusy = true;
            this.AddProductGroups(await LicensingFacade.Instance.SeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts());
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        private async void Refresh()
        {
            // A Refresh arriving while another awaits the facade is dropped, not queued.
            if (this.isRefreshing)
            {
                return;
            }

            try
            {
                this.isRefreshing = true;
                this.IsBusy = true;
                // AddProductGroups is not awaited, so the flag clears as soon as the fetch
                // returns, and overlapping rebuilds are serialized by RefreshProductsLock.
                this.AddProductGroups(await LicensingFacade.Instance.SeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts());
            }
            finally
            {
                this.isRefreshing = false;
            }
        }

        /// <summary>
        /// The notification payload is ignored; it only triggers a reload.
        /// </summary>
        private void UtilizationChanged(NotificationData data)
        {
            if (!this.isRefreshing)
            {
                this.Refresh();
            }
        }

        #endregion

    }
}
