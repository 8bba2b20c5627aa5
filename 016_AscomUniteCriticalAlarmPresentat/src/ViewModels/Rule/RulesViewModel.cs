/*
 * Loads the rule routes for the configuration view and exposes them as bindable collections. The
 * constructor starts the load at once. GetRoutes publishes a busy flag, asks the rule facade for
 * its routes and converts each one into a RouteViewModel. It then fills RouteNodes from the nodes
 * of the first route only. The work after the call runs on the synchronization context captured
 * when loading starts, and a failure is reported through a localized information dialog.
 */
using System.Collections.ObjectModel;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Rules;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.ServiceFaults;
using Prism.Events;
using Prism.Mvvm;
using System.Linq;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Resources;
using System.Reflection;
using System.Threading.Tasks;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    public class RulesViewModel : BindableBase, INotifyServiceFaultInfo
    {
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Supplies the localized title and statement text, by resource key, for the load-failure
        /// dialog.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
        private readonly IRuleManagementFacade ruleManagementFacade;
        private ObservableCollection<RouteViewModel> routeModelCollection;
        private RouteNodeModel selectedNode;
        private ObservableCollection<RouteNodeViewModel> routeNodes;

        public RulesViewModel(IEventAggregator eventAggregator,
            int integrationId,
            IRuleManagementFacade ruleManagementFacade)
        {
            this.eventAggregator = eventAggregator;
            this.ruleManagementFacade = ruleManagementFacade;
            // Loading starts during construction, so the facade must be ready to serve routes as
            // soon as this object is built.
            this.GetRoutes();
        }

        public ObservableCollection<RouteNodeViewModel> RouteNodes
        {
            get => routeNodes;
            set
            {
                routeNodes = value;
                OnPropertyChanged(() => RouteNodes);
            }
        }

        public ObservableCollection<RouteViewModel> RouteModelCollection
        {
            get => routeModelCollection;
            set
            {
                routeModelCollection = value;
                OnPropertyChanged(() => RouteModelCollection);
            }
        }

        public RouteNodeModel SelectedNode
        {
            get => selectedNode;
            set
            {
                selectedNode = value;
                OnPropertyChanged(() => SelectedNode);
            }
        }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        private void GetRoutes()
        {
            // The collection is replaced before the asynchronous call, so bindings see an empty
            // list while the load is in progress.
            this.RouteModelCollection = new ObservableCollection<RouteViewModel>();

            // Paired with the Publish(false) at the end of the continuation, so listeners can show
            // a busy state during the load.
            eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);
            // TaskScheduler.FromCurrentSynchronizationContext throws when the calling thread has
            // no synchronization context. This object must therefore be built on a thread that has
            // one, where the collection updates below will then run.
            this.ruleManagementFacade.GetRoutes().ContinueWith((task) =>
            {
                // On failure only the dialog is shown. RouteNodes is left as it was and is not
                // reset.
                if (task.IsFaulted)
                {
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "Route.Get.Error.Statement", "Route.Get.Error.Title", ModalDialogIconType.UserError);
                    }));
                }
                else
                {
                    task.Result.ForEach(r =>
                    {
                        // Null routes are kept as null entries, so positions stay aligned with the
                        // facade's result.
                        this.RouteModelCollection.Add(r == null
                            ? null
                            : RouteConverter.ConvertModel(r, eventAggregator));
                    });
                    this.RouteNodes = new ObservableCollection<RouteNodeViewModel>();
                    // Only the first route feeds RouteNodes. If the result is empty or its first
                    // entry is null, RouteNodes stays an empty collection.
                    var firstRoute = this.RouteModelCollection.FirstOrDefault();
                    if (firstRoute != null)
                    {
                        firstRoute.RouteNodes.ForEach(n => this.RouteNodes.Add(RouteNodeModelConverter.Convert(n, eventAggregator, ruleManagementFacade)));
                    }
                }
                // This runs on both the success and the failure path, so the busy flag is cleared
                // either way.
                eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
