using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    /// <summary>
    /// Being shared, the list loads once and is kept for the lifetime of the container.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeviceTypesListViewModel
    {
        private readonly ObservableCollection<DeviceTypeUiModel> deviceTypes = new ObservableCollection<DeviceTypeUiModel>();
        private readonly CollectionViewSourceExtended<DeviceTypeUiModel> deviceTypesViewSource = new CollectionViewSourceExtended<DeviceTypeUiModel>();
        private bool isLoading;

        [ImportingConstructor]
        public DeviceTypesListViewModel(IEventAggregator eventAggregator,
            LastServerEndpointSelectedEvent lastServerEndpointSelectedEvent)
        {
            // The view is sorted by Name ascending, so order does not depend on the order the
            // server returns.
            deviceTypesViewSource.Source = deviceTypes;
            deviceTypesViewSource.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name",
                System.ComponentModel.ListSortDirection.Ascending));

            // Loads from the server already selected before this instance was created, then
            // follows later selections.
            RefreshServerEndpoint(lastServerEndpointSelectedEvent.Payload);

            eventAggregator.GetEvent<ServerEndpointSelectedEvent>().Subscribe(RefreshServerEndpoint);
        }

        public System.ComponentModel.ICollectionView DeviceTypeView => deviceTypesViewSource.View;

        public void RefreshServerEndpoint(ServerEndpointModel endpoint)
        {
            // A null endpoint is ignored, and once any device types are loaded or a load is pending,
            // switching servers fetches nothing more.
            if (endpoint != null
                && isLoading == false
                && deviceTypes.Any() == false)
            {
                isLoading = true;
                // The continuation runs on the calling synchronization context so the observable
                // collection is changed on the UI thread; a failed fetch is reported and leaves the
                // list empty, so the next server selection fetches again.
                SystemSetupFacade.Instance.GetDeviceTypes(endpoint)
                    .ContinueWith(task =>
                    {
                        isLoading = false;
                        if (task.IsFaulted)
                        {
                            SystemSetupFacade.Instance.HandleUnknownExceptions(task.Exception, "GetDeviceTypes");
                            return;
                        }

                        deviceTypes.AddRange(from dt in task.Result
                                             select DeviceTypeConverter.Convert(dt));

                        // forces all device types to re-index
                        deviceTypesViewSource.RaiseIndexPropertyChangedForAllItems();
                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            }
        }
    }
}
