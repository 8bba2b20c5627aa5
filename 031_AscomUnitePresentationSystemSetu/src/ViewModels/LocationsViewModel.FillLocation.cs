/*
 * Refreshes one node of the loaded location tree: it fetches that location's extended data for the
 * selected site in the background, finds the matching node at any depth of the tree, and copies
 * the data onto it on the dispatcher thread, then optionally re-sorts the branch holding it.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System;
    using System.Linq;
    using System.Reflection;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Prism.Mvvm;
    using Prism.Regions;

    public partial class LocationsViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        private void FillLocation(int locationId, bool sort)
        {
            SystemSetupFacade.Instance.GetLocationEx(locationId, this.selectedSite).ContinueWith(task =>
                            {
                                // Failures go to the shared handler and stop here, because reading
                                // task.Result on a faulted task would throw.
                                if (task.IsFaulted)
                                {
                                    SystemSetupFacade.Instance.HandleUnknownExceptions(
                                        task.Exception,
                                        MethodBase.GetCurrentMethod().Name);
                                    return;
                                }

                                // Searching the flattened tree finds the node at any depth; if no
                                // node has this id, the fetched data is dropped.
                                var locations = Locations.SelectMany(a => a.FlattenHierarchy(l => l.Locations))
                                                         .ToList();
                                var updatedLocation = locations.FirstOrDefault(item => item.Id == locationId);
                                if (updatedLocation != null)
                                {
                                    // The continuation may run off the UI thread, so the bound
                                    // tree is changed through the dispatcher.
                                    Dispatcher.BeginInvoke(() =>
                                                           {
                                                               // The callback lets Project set subscribeUpdating to
                                                               // the flag it passes.
                                                               LocationExConverter.Project(
                                                                   task.Result,
                                                                   updatedLocation,
                                                                   protect => subscribeUpdating = protect);
                                                               if (sort)
                                                               {
                                                                   // Sorting the parent's branch reorders the updated
                                                                   // node among its siblings.
                                                                   SortLocationTreeBranch(updatedLocation.Parent);
                                                               }
                                                           });
                                }
                            });
        }
    }
}
