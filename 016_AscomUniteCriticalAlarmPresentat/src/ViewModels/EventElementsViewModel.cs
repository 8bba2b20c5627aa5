/*
 * Shows the event elements of the parent's selected integration as an editable list, keeping only
 * those whose AllowConfiguration is false. Five delegate commands drive an edit cycle: Add inserts
 * a blank row at the top, Edit takes a snapshot of a row, and Save or Cancel end editing. Add,
 * Edit and Delete are disabled while any row is editing, so these commands edit one row at a time.
 * Save and Delete call the alarm management facade asynchronously. Each publishes a busy event
 * before the call and clears it in a later continuation on the UI synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Prism.Events;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public class EventElementsViewModel : ValidationObject
    {
        private ObservableCollection<EventElementGuiModel> eventElements;

        /// <summary>
        /// Id of the parent's selected integration, or 0 when none is selected; Add stamps it onto
        /// each new row.
        /// </summary>
        private readonly int integrationId;

        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource",
            Assembly.GetExecutingAssembly());

        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Copy of the row taken by Edit; Cancel restores AllowConfiguration, Description and Name
        /// from it for rows that already have an Id.
        /// </summary>
        private EventElementGuiModel originalSelectedItem;

        /// <summary>
        /// Builds a new IntegrationsViewModel as parent, so the id, rows and event aggregator come
        /// from whatever that instance holds.
        /// </summary>
        public EventElementsViewModel()
            : this(new IntegrationsViewModel())
        {
        }

        public EventElementsViewModel(IntegrationsViewModel parentViewModel)
        {
            EditEventElementCommand =
                new DelegateCommand<EventElementGuiModel>(Edit, CanEdit);
            AddEventElementCommand =
                new DelegateCommand<EventElementGuiModel>(Add, CanAdd);
            DeleteEventElementCommand =
                new DelegateCommand<EventElementGuiModel>(Delete, CanDelete);
            SaveEventElementCommand =
                new DelegateCommand<EventElementGuiModel>(Save, CanSave);
            CancelEventElementCommand =
                new DelegateCommand<EventElementGuiModel>(Cancel, CanCancel);

            integrationId = parentViewModel.SelectedIntegration?.Id ?? 0;

            eventElements = new ObservableCollection<EventElementGuiModel>();
            if (parentViewModel.SelectedIntegration != null)
            {
                // A null EventElements list leaves the collection empty instead of throwing.
                parentViewModel.SelectedIntegration.EventElements?
                .Where(el => !el.AllowConfiguration)
                .ForEach(e =>
                {
                    // The getter returns the backing collection created just above, so rows go
                    // straight into it.
                    EventElements.Add(EventElementConverter.Convert(e));
                });
            }
            else
            {
                // This goes through the setter, which clears the backing collection, adds nothing
                // and raises change notification.
                EventElements = new ObservableCollection<EventElementGuiModel>();
            }

            this.eventAggregator = parentViewModel.EventAggregator;
        }

        public DelegateCommand<EventElementGuiModel> CancelEventElementCommand { get; private set; }

        public DelegateCommand<EventElementGuiModel> AddEventElementCommand { get; private set; }

        public DelegateCommand<EventElementGuiModel> EditEventElementCommand { get; private set; }

        public DelegateCommand<EventElementGuiModel> DeleteEventElementCommand { get; private set; }

        public DelegateCommand<EventElementGuiModel> SaveEventElementCommand { get; private set; }

        public ObservableCollection<EventElementGuiModel> EventElements
        {
            get { return this.eventElements; }
            set
            {
                // Without this check, assigning the backing collection to itself would clear it
                // and then copy from the now empty collection.
                if (Equals(value, this.eventElements))
                {
                    return;
                }

                // The backing instance is never replaced; only its contents change, so anyone
                // holding the collection sees the new items.
                this.eventElements.Clear();
                this.eventElements.AddRange(value);
                this.OnPropertyChanged(() => this.EventElements);
            }
        }

        public string DescriptionColumnWidth
        {
            get
            {
                // Estimates a width from the longest Description: a 40-character longest
                // description gives (int)(40 * 5.5) = 220, which is returned as "220". An empty
                // list gives "250".
                return EventElements.Count > 0 ? ((int)(EventElements.Max(e => e.Description.Length) * 5.5)).ToString() : "250";
            }
        }

        private void Add(EventElementGuiModel model)
        {
            // The new row goes to index 0 with Id 0; Cancel depends on both facts when it discards
            // an unsaved row.
            this.EventElements.Insert(0, new EventElementGuiModel() { IsEditing = true, IntegrationId = this.integrationId });
            this.EventElements.First().Name = "ToValidate";
            this.EventElements.First().Description = string.Empty;
            this.EventElements.First().Name = string.Empty;
            // The width depends on the row contents, so it is re-announced after each add and
            // save.
            this.OnPropertyChanged(() => this.DescriptionColumnWidth);
            UpdateCommands();
        }

        private bool CanSave(EventElementGuiModel model)
        {
            return model.IsEditing;
        }

        private void Save(EventElementGuiModel model)
        {
            // Checks the name against other rows of exactly this type, leaving out every row with
            // the same Id, which includes the model itself.
            model.ValidateName(this.EventElements.Where(item => item.GetType() == typeof(EventElementGuiModel)).Where(item => item.Id != model.Id).Select(item => item.Name));
            if (model.HasErrors)
            {
                return;
            }

            this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

            // The first continuation runs on the UI context and copies the Id and Timestamp
            // assigned by the service onto the row. A new row then counts as saved for later
            // Cancel and Delete.
            AlarmManagementFacade.Instance.SaveEventElement(EventElementConverter.Convert(model), null)
                .ContinueWith(
                    task =>
                    {
                        model.Id = task.Result.Id;
                        model.Timestamp = task.Result.Timestamp;

                        model.IsEditing = false;
                        this.OnPropertyChanged(() => this.DescriptionColumnWidth);
                        UpdateCommands();
                    }, TaskScheduler.FromCurrentSynchronizationContext())
                .ContinueWith(completed => { this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false); }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Called after each state change so that bound controls query CanExecute again.
        /// </summary>
        private void UpdateCommands()
        {
            this.EditEventElementCommand.RaiseCanExecuteChanged();
            this.CancelEventElementCommand.RaiseCanExecuteChanged();
            this.SaveEventElementCommand.RaiseCanExecuteChanged();
            this.AddEventElementCommand.RaiseCanExecuteChanged();
            this.DeleteEventElementCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Add, Edit and Delete share this rule: they are unavailable while any row is in edit
        /// mode.
        /// </summary>
        private bool CanDelete(EventElementGuiModel model)
        {
            return !this.EventElements.Any(e => e.IsEditing);
        }

        private void Delete(EventElementGuiModel model)
        {
            // The callback receives a nullable bool, and only an explicit true starts the
            // deletion.
            CommonDialogHelpers.ShowConfirmationDialog(
                this.resourceManager,
                "Integrations.Confirmation.DeleteEventElement.Title",
                "Integrations.Confirmation.DeleteEventElement.Statement",
                "Integrations.Confirmation.DeleteEventElement.Question",
                result =>
                {
                    if (result.HasValue && result.Value)
                    {
                        this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

                        AlarmManagementFacade.Instance.DeleteEventElement(model.Id, null)
                            .ContinueWith(
                                task =>
                                {
                                    // The row is removed only if the service call did not fault.
                                    // All rows with a matching Id are removed.
                                    if (!task.IsFaulted)
                                    {
                                        this.EventElements.RemoveWhere(e => e.Id == model.Id);
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext())
                            .ContinueWith(
                                completed =>
                                    {
                                        // Runs whether or not the delete succeeded, so the busy
                                        // flag is always cleared.
                                        this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
                                        UpdateCommands();
                                    },
                                TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        // A declined or dismissed dialog still refreshes the command states.
                        UpdateCommands();
                    }
                });
        }

        private bool CanAdd(EventElementGuiModel model)
        {
            return !this.EventElements.Any(e => e.IsEditing);
        }

        private void Cancel(EventElementGuiModel model)
        {
            model.IsEditing = false;
            // An Id of 0 marks a row that Add created and Save never completed. That row sits at
            // index 0, so it is removed by position.
            if (model.Id == 0)
            {
                this.EventElements.RemoveAt(0);
            }
            else
            {
                model.AllowConfiguration = originalSelectedItem.AllowConfiguration;
                model.Description = originalSelectedItem.Description;
                model.Name = originalSelectedItem.Name;
            }

            UpdateCommands();
        }

        private bool CanCancel(EventElementGuiModel model)
        {
            return model.IsEditing;
        }

        private void Edit(EventElementGuiModel model)
        {
            // Takes the snapshot before IsEditing is set, so Cancel can put back the values the
            // row had before the edit.
            originalSelectedItem = new EventElementGuiModel(model);
            model.IsEditing = true;
            UpdateCommands();
        }

        private bool CanEdit(EventElementGuiModel model)
        {
            return !this.EventElements.Any(e => e.IsEditing);
        }
    }
}
