/*
 * Loads one EHR integration and turns it into the state a mapping screen binds to: category view
 * models, a sorted tree of message fields and a selected field. The parent-view-model constructor
 * starts the load through EhrManagementFacade. A continuation on the caller's synchronization
 * context rebuilds the categories, sorts the fields into the CollectionViewSource, keeps only
 * UI-visible elements and resets their dirty flags. A second continuation then publishes
 * EhrIntegrationCompletedLoadingEvent. Clearing asks for confirmation, deletes every mapping
 * locally, then sends a clear request while the parent's IsBusy flag is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public class EhrMappingViewModel : BindableBase, INotifyServiceFaultInfo
    {
        /// <summary>
        /// The selected integration of this instance. The
        /// parameterless constructor sets it to an empty model.
        /// </summary>
        private EhrIntegrationModel selectedIntegration;
        private readonly IEventAggregator eventAggregator;
        private int selectedElementId;
        private MessageFieldModel selectedMessageField;
        private IntegrationsViewModel integrationViewModel;
        /// <summary>
        /// Exposed through MessageFields; each load replaces its Source with a freshly sorted
        /// sequence instead of creating a new view source.
        /// </summary>
        private readonly CollectionViewSource messageFieldCollection = new CollectionViewSource();

        private readonly ResourceManager resourceManager =
            new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Replaced on every load with a copy of the integration's message fields in server order;
        /// the sorted view is built from it.
        /// </summary>
        private ObservableCollection<MessageFieldModel> messageFields = new ObservableCollection<MessageFieldModel>();
        private ObservableCollection<EhrCategoryViewModel> ehrCategories = new ObservableCollection<EhrCategoryViewModel>();

        #region Constructors and Destructor

        /// <summary>
        /// Creates empty models without loading anything, and without an event aggregator or
        /// commands.
        /// </summary>
        public EhrMappingViewModel()
        {
            selectedIntegration = new EhrIntegrationModel();
            selectedMessageField = new MessageFieldModel();
            integrationViewModel = new IntegrationsViewModel();
        }

        /// <summary>
        /// The aggregator is taken from the parent before the load starts because both the category
        /// converter and the completion event use it. The load only queues continuations, so
        /// ClearMappingsCommand is assigned before any loaded data arrives.
        /// </summary>
        public EhrMappingViewModel(IntegrationsViewModel parentViewModel)
        {
            eventAggregator = parentViewModel.EventAggregator;
            integrationViewModel = parentViewModel;
            selectedMessageField = new MessageFieldModel();
            GetEhrIntegration(parentViewModel.SelectedIntegration.Id);
            ClearMappingsCommand = new DelegateCommand(ClearMappings, CanClearMappings);
        }

        #endregion

        #region Properties

        public ObservableCollection<EhrCategoryViewModel> EhrCategories
        {
            get { return ehrCategories; }
            set { ehrCategories = value; }
        }

        /// <summary>
        /// Gets the ServiceFaultInfo handler.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        /// <summary>
        ///     Gets the CreateMappingCommand.
        /// </summary>
        public DelegateCommand CreateMappingCommand { get; private set; }

        /// <summary>
        ///     Gets the ClearMappingsCommand.
        /// </summary>
        public DelegateCommand ClearMappingsCommand { get; private set; }

        /// <summary>
        ///     Gets the selected integration.
        /// </summary>
        public EhrIntegrationModel SelectedIntegration
        {
            get { return selectedIntegration; }
            set
            {
                selectedIntegration = value;
                OnPropertyChanged(() => SelectedIntegration);
            }
        }

        /// <summary>
        ///     Gets the IntegrationViewModel.
        /// </summary>
        public IntegrationsViewModel IntegrationViewModel
        {
            get { return integrationViewModel; }
            set
            {
                integrationViewModel = value;
                OnPropertyChanged(() => IntegrationViewModel);
            }
        }

        public int SelectedElementId
        {
            get { return selectedElementId; }
            set
            {
                selectedElementId = value;
                OnPropertyChanged(() => SelectedElementId);
            }
        }
        
        public CollectionViewSource MessageFields
        {
            get { return messageFieldCollection; }
        }

        public MessageFieldModel SelectedMessageField
        {
            get { return selectedMessageField; }
            set
            {
                selectedMessageField = value;
                OnPropertyChanged(() => SelectedMessageField);
            }
        }
        #endregion

        #region Methods

        public void GetEhrIntegration(int integrationId)
        {
            // Both continuations use TaskScheduler.FromCurrentSynchronizationContext, so this must
            // be called on the UI thread for the bound collections to be changed there. The second
            // continuation follows the first whether or not it returned early, so the completion
            // event is published with true even after a failed load.
            EhrManagementFacade.Instance.GetIntegration(integrationId).ContinueWith(
                task =>
                {
                    if (task.IsFaulted)
                    {
                        Dispatcher.BeginInvoke(
                            () =>
                            {
                                CommonDialogHelpers.ShowInformationDialog(resourceManager,
                                    "EhrIntegration.Get.Error.Statement", "EhrIntegration.Get.Error.Title",
                                    ModalDialogIconType.Error);
                            });

                        return;
                    }

                    // The setter raises a notification each time, so bindings first see null and
                    // then the loaded model.
                    SelectedIntegration = null;
                    SelectedIntegration = task.Result;
                    EhrCategories = new ObservableCollection<EhrCategoryViewModel>();
                    SelectedIntegration.EhrCategories.ForEach(c => EhrCategories.Add(EhrCategoryConverter.Convert(c, eventAggregator)));

                    messageFields = new ObservableCollection<MessageFieldModel>(SelectedIntegration.MessageFields);
                    // Sorting rewrites the Children lists on the same model instances that
                    // messageFields holds.
                    messageFieldCollection.Source = OrderMessageFields(messageFields);

                    // The selection is the first field in server order, not in sorted order. For
                    // example, fields with Values "B" then "A" are displayed as A, B, but B is
                    // selected.
                    SelectedMessageField = messageFields?.FirstOrDefault();
                    if (SelectedMessageField != null)
                    {
                        SelectedMessageField.IsSelected = true;
                    }

                    //only keep ehr elements that are visible in the UI
                    foreach (var category in EhrCategories)
                    {
                        // Non-visible elements are removed before ordering. The category then
                        // receives a new list sorted by Order, and it shares the same selected
                        // field instance.
                        category.EhrElements.RemoveWhere(e=>!e.VisibleInUi);
                        category.EhrElements = category.EhrElements.OrderBy(e => e.Order).ToList();
                        category.SelectedMessageField = SelectedMessageField;

                        foreach (var element in category.EhrElements)
                        {
                            // Freshly loaded elements and their mappings are marked clean so that
                            // loaded data does not count as unsaved changes.
                            element.CanEdit = true;
                            element.IsDirty = false;

                            foreach (var mapping in element.EhrMappings)
                            {
                                mapping.IsDirty = false;
                            }                            
                        }
                    }

                    OnPropertyChanged(() => EhrCategories);
                }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(_ =>
                {
                    eventAggregator.GetEvent<EhrIntegrationCompletedLoadingEvent>().Publish(true);
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Always returns true, so the clear command is always enabled.
        /// </summary>
        private bool CanClearMappings()
        {
            return true;
        }

        /// <summary>
        /// Only changes local view-model state; nothing is sent to the server here.
        /// </summary>
        public void ClearMappingsWithoutConfirmation()
        {
            foreach (var category in EhrCategories)
            {
                foreach (var element in category.EhrElements)
                {
                    // Walks from Count down to 1 and deletes index i-1. If the command removes the
                    // mapping from the list, the lower indices not yet visited stay valid; with
                    // three mappings it deletes indices 2, 1, 0.
                    for (var i = element.EhrMappings.Count; i > 0; i--)
                    {
                        element.DeleteMappingNoConfirmCommand.Execute(element.EhrMappings[i - 1]);
                    }

                    // The element's criteria and comparison are reset along with its mappings, to
                    // an empty string and -1.
                    element.Criteria = string.Empty;
                    element.Comparison = -1;
                }
            }
        }

        private void ClearMappings()
        {
            string statement = "Are you sure you want to delete all mappings and their associated translation tables?";

            // A null result (dialog dismissed) or false leaves everything untouched. Only an
            // explicit true clears the mappings locally and then saves.
            CommonDialogHelpers.ShowConfirmationDialog("Clear All Mappings Confirmation", string.Empty, statement, "Clear All", "Cancel", success =>
            {
                if (!success.HasValue || !success.Value)
                {
                    return;
                }

                ClearMappingsWithoutConfirmation();
                SaveClearMappings();
            });
        }

        private void SaveClearMappings()
        {
            // The busy flag is set before the request and cleared at the end of the continuation
            // on both the fault and success paths.
            integrationViewModel.IsBusy = true;

            EhrManagementFacade.Instance.ClearMappings(SelectedIntegration.Id, null).ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    // A generic error dialog appears only when the inner exception is not reported
                    // as known. The local mappings are already cleared at this point and are not
                    // restored.
                    if (!AlarmManagementFacade.Instance.CheckForKnownExceptions(task.Exception?.InnerException).IsKnown)
                    {
                        CommonDialogHelpers.ShowInformationDialog(resourceManager, "EhrMapping.Save.Error.Title",
                            "EhrMapping.Save.Error.Statement", ModalDialogIconType.Error);
                    }
                }
                else
                {
                    // After a successful save only the element dirty flags are reset, followed by
                    // a completion dialog.
                    foreach (var category in EhrCategories)
                    {
                        foreach (var element in category.EhrElements)
                        {
                            element.IsDirty = false;
                        }
                    }
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "EhrMapping.Save.Completed.Title",
                        "EhrMapping.Save.Completed.Statement", ModalDialogIconType.Information);
                }

                integrationViewModel.IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Recurses depth-first: every Children list at each level is sorted and materialised with
        /// ToList before this level is ordered by Value. Children must be non-null at every depth,
        /// or the foreach throws. The returned top-level OrderBy is deferred and is evaluated when
        /// the view enumerates it.
        /// </summary>
        private IOrderedEnumerable<MessageFieldModel> OrderMessageFields(IEnumerable<MessageFieldModel> messageFieldModels)
        {
            foreach (var messageFieldModel in messageFieldModels)
            {
                messageFieldModel.Children = OrderMessageFields(messageFieldModel.Children).ToList();
            }

            return messageFieldModels.OrderBy(m => m.Value);
        }

        #endregion
    }
}
