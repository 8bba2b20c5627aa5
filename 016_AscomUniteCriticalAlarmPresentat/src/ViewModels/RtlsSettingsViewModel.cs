/*
 * Edits the RTLS battery condition, a comparison plus a value, for the integration published
 * through SelectedIntegrationEvent, and it only accepts RTLS integrations. Loading and saving go
 * through SystemSetupFacade with continuations on the captured synchronization context. IsBusy
 * covers each round trip, and IsDirty tracks unsaved edits and re-queries both commands. Module
 * faults become localized messages stored under one key in ServiceFaultInfoHandler, and the next
 * successful call removes that key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Microsoft.Practices.ServiceLocation;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    /// <summary>
    /// Shared creation policy: the container hands out a single instance.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RtlsSettingsViewModel : BindableBase, INotifyServiceFaultInfo
    {
        private readonly System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
        private readonly CollectionViewSource comparisonTypes = new CollectionViewSource();
        /// <summary>
        /// Null means no comparison has been chosen yet, and saving treats it as missing input.
        /// </summary>
        private BatteryConditionComparisonTypeModel? selectedComparisonItem;
        private string conditionValue;
        private IntegrationUiModel selectedIntegration;
        private bool isDirty;
        private bool isBusy;
        private FeedbackType batteryConditionFeedbackType;
        private string batteryConditionFeedbackText;

        public RtlsSettingsViewModel()
        {
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            // Every integration published on the event goes through the SelectedIntegration
            // setter, which filters it.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<SelectedIntegrationEvent>().Subscribe(GetSelectedIntegration);

            SetBatteryCondition = new DelegateCommand(() =>
            {
                // A null comparison, the Missing value or an empty value shows a warning and sends
                // nothing.
                if (!SelectedComparisonItem.HasValue || SelectedComparisonItem == BatteryConditionComparisonTypeModel.Missing || ConditionValue.IsNullOrEmpty())
                {
                    BatteryConditionFeedbackText = resourceManager.GetStringSafe("RTLS.Battery.Condtion.Missing.Warning.Text");
                    BatteryConditionFeedbackType = FeedbackType.Warning;
                    return;
                }

                // The comparison is sent as the enum's integer value, and GetRtlsBatteryCondition
                // casts it back.
                var condition = new BatteryConditionModel
                {
                    Comparison = (int)SelectedComparisonItem,
                    Value = ConditionValue,
                    IntegrationId = SelectedIntegration.Id
                };

                IsBusy = true;

                // On failure IsDirty stays true so the edit can be saved again; IsBusy is reset
                // either way.
                SystemSetupFacade.Instance.SetRtlsBatteryCondition(condition, SiteConverter.Convert(SelectedIntegration.Site), exception => HandleModuleServiceFault("BatteryConditionServiceFault", exception)).ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        ServiceFaultInfoHandler.RemoveFault("BatteryConditionServiceFault");

                        IsDirty = false;

                        ClearFeedback();
                    }

                    IsBusy = false;
                }, TaskScheduler.FromCurrentSynchronizationContext());
            });

            // Cancelling reloads the stored condition, and the reload overwrites the current
            // edits.
            CancelBatteryCondition = new DelegateCommand(GetRtlsBatteryCondition);

            EditingBatteryCondition = new DelegateCommand(EditBatteryCondition);

            // The list is built before CurrentChanged is hooked; after that, any change of the
            // current item marks the editor dirty.
            ConvertComparisonTypesList();
            comparisonTypes.View.CurrentChanged += (sender, args) => ComparisonTypeChanged();
        }

        public DelegateCommand SetBatteryCondition { get; }

        public DelegateCommand CancelBatteryCondition { get; }

        public DelegateCommand EditingBatteryCondition { get; private set; }

        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; }

        public IntegrationUiModel SelectedIntegration
        {
            get => selectedIntegration;
            set
            {
                // Null is rejected too, since null?.Template yields null, so the previous
                // integration stays selected.
                if (value?.Template.IntegrationKind != IntegrationKindModel.Rtls)
                {
                    return;
                }

                selectedIntegration = value;
                OnPropertyChanged(() => SelectedIntegration);
                // Each accepted assignment reloads the condition, even when the same integration
                // is published again.
                GetRtlsBatteryCondition();
            }
        }

        /// <summary>
        /// Unsorted enum order, unlike ComparisonTypesCollection, which is sorted by display text.
        /// </summary>
        public List<BatteryConditionComparisonTypeModel> ComparisonList => Enum.GetValues(typeof(BatteryConditionComparisonTypeModel)).Cast<BatteryConditionComparisonTypeModel>().ToList();

        public BatteryConditionComparisonTypeModel? SelectedComparisonItem
        {
            get => selectedComparisonItem;
            set
            {
                selectedComparisonItem = value;
                OnPropertyChanged(() => SelectedComparisonItem);
            }
        }

        public CollectionViewSource ComparisonTypesCollection => comparisonTypes;

        public string ConditionValue
        {
            get => conditionValue;
            set
            {
                // Only a real change marks the editor dirty; this setter never clears the flag.
                if (conditionValue != value)
                {
                    IsDirty = true;
                }

                conditionValue = value;
                OnPropertyChanged(() => ConditionValue);
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                OnPropertyChanged(() => IsBusy);
            }
        }

        public bool IsDirty
        {
            get => isDirty;
            set
            {
                isDirty = value;
                OnPropertyChanged(() => IsDirty);

                // Both commands are told to re-query whenever the flag is assigned.
                SetBatteryCondition.RaiseCanExecuteChanged();
                CancelBatteryCondition.RaiseCanExecuteChanged();
            }
        }

        public FeedbackType BatteryConditionFeedbackType
        {
            get => batteryConditionFeedbackType;
            set
            {
                batteryConditionFeedbackType = value;
                OnPropertyChanged(() => BatteryConditionFeedbackType);
            }
        }

        public string BatteryConditionFeedbackText
        {
            get => batteryConditionFeedbackText;
            set
            {
                batteryConditionFeedbackText = value;
                OnPropertyChanged(() => BatteryConditionFeedbackText);
            }
        }

        private void GetSelectedIntegration(IntegrationUiModel integrationKind)
        {
            SelectedIntegration = integrationKind;
        }

        /// <summary>
        /// Handles the module service faults.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="exception">The exception.</param>
        /// <returns>True if the exception was caught, otherwise false.</returns>
        private bool HandleModuleServiceFault(string key, Exception exception)
        {
            // The status code is parsed into ModuleStateKind, ignoring case; a numeric string that
            // no member defines still parses to that number.
            if (exception is System.ServiceModel.FaultException<ModuleCommunicationServiceFault> communicationServiceFault)
            {
                var status = (ModuleStateKind)Enum.Parse(typeof(ModuleStateKind), communicationServiceFault.Detail.StatusCode.ToString(CultureInfo.InvariantCulture), true);
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, string.Format(resourceManager.GetStringSafe("IntegrationsViewModel_ModuleCommunicationServiceFault"), communicationServiceFault.Detail.Uri, status)));
                return true;
            }

            // Any other exception is left unhandled, so the caller gets false.
            if (!(exception is System.ServiceModel.FaultException<ModuleOperationServiceFault> moduleOperationServiceFault))
            {
                return false;
            }

            var operationStatus = moduleOperationServiceFault.Detail.OperationStatus;

            // Four operation codes get their own messages and every other code gets the generic
            // one; the code is formatted into whichever message is chosen.
            string format = operationStatus switch
            {
                101 => resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_OtherConnected"),
                103 => resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_InternalError"),
                108 => resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_CapacityLimitReached"),
                122 => resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_InvalidInterface"),
                _ => resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_Generic")
            };

            ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Generic, string.Format(CultureInfo.CurrentUICulture, format, moduleOperationServiceFault.Detail.OperationStatus)));
            return true;
        }

        private void GetRtlsBatteryCondition()
        {
            ClearFeedback();

            IsBusy = true;

            // A read fault goes through the same handler and key as a save fault.
            SystemSetupFacade.Instance.GetRtlsBatteryCondition(SelectedIntegration.Id, SiteConverter.Convert(SelectedIntegration.Site), exception => HandleModuleServiceFault("BatteryConditionServiceFault", exception)).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    ServiceFaultInfoHandler.RemoveFault("BatteryConditionServiceFault");

                    SelectedComparisonItem = (BatteryConditionComparisonTypeModel)task.Result.Comparison;
                    // Setting ConditionValue marks the editor dirty, so IsDirty must be reset
                    // after it.
                    ConditionValue = task.Result.Value;

                    IsDirty = false;
                }

                IsBusy = false;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void EditBatteryCondition()
        {
            IsDirty = true;
        }

        private void ConvertComparisonTypesList()
        {
            // The converter supplies the display text that the sort below compares.
            var converter = new BatterCondtionComparisonConverter();

            comparisonTypes.Source = Enum.GetValues(typeof(BatteryConditionComparisonTypeModel))
                                         .Cast<BatteryConditionComparisonTypeModel>()
                                         .ToList()
                                         .OrderBy(x => x, UtilityLibrary.Comparers.Comparison.With<BatteryConditionComparisonTypeModel>((x, y) =>
                                         {
                                             // Equal values return 0 without calling the
                                             // converter.
                                             if (x == y)
                                             {
                                                 return 0;
                                             }

                                             string xString = (string)converter.Convert(x, null, null, null);
                                             string yString = (string)converter.Convert(y, null, null, null);

                                             // Ordinal comparison of the display strings, so the
                                             // order depends on character codes, not on culture
                                             // rules.
                                             return string.CompareOrdinal(xString, yString);
                                         }));
        }

        private void ComparisonTypeChanged()
        {
            IsDirty = true;
        }

        private void ClearFeedback()
        {
            // The reset is queued through BeginInvoke and runs later, not before this method
            // returns.
            Dispatcher.BeginInvoke(() =>
            {
                BatteryConditionFeedbackType = FeedbackType.None;
                BatteryConditionFeedbackText = string.Empty;
            });
        }
    }
}
