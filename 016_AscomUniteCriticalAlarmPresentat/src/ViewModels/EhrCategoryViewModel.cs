/*
 * Holds one category of EHR elements and coordinates editing with the other categories through the
 * Prism event aggregator, so that an edit can start only after an element in edit elsewhere is
 * cancelled. An element is in edit mode when its CanEdit is false. Edit publishes the edit event
 * so other categories record this one as busy. Cancel restores an element from its OriginalValue
 * snapshot, asking for confirmation first when something is dirty, then publishes the cancel
 * event. A category waiting with AutoCancel and ElementToEdit set reacts to that event by starting
 * its pending edit, and the clear-edit event drops such pending edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;
using System.Windows.Media.Media3D;

using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;
using Prism.Ioc;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Ascom.Unite.Presentation.Facades.Extensions;
using GalaSoft.MvvmLight.Command;
using AutoMapper;
using System.Reflection;
using System.Collections.ObjectModel;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public class EhrCategoryViewModel : TimestampModel
    {
        /// <summary>
        /// This one instance lives as long as the view model, because the EhrElements setter copies
        /// new items into it instead of replacing it.
        /// </summary>
        private ObservableCollection<EhrElementViewModel> ehrElements;
        public readonly IEventAggregator eventAggregator;

        private MessageFieldModel selectedMessageField;

        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        public RelayCommand<EhrElementViewModel> AllowEditCommand { get; private set; }

        public RelayCommand<EhrElementViewModel> CancelCommand { get; private set; }

        public EhrCategoryViewModel(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            // Each category also receives its own publications, so these handlers filter out the
            // publisher by reference or by Id.
            eventAggregator.GetEvent<EhrCategoryElementEditEvent>().Subscribe(this.HandleCategoryElementEditEvent);
            eventAggregator.GetEvent<EhrCategoryElementCancelEvent>().Subscribe(this.HandleCategoryElementCancelEvent);
            eventAggregator.GetEvent<EhrCategoryElementClearEditEvent>().Subscribe(this.ClearAllOtherEdits);
            this.ehrElements = new ObservableCollection<EhrElementViewModel>();
            this.AllowEditCommand = new RelayCommand<EhrElementViewModel>(this.AllowEdit, this.CanEdit);
            eventAggregator.GetEvent<EhrMappingBusyEvent>().Subscribe(this.MappingBusyChanged);
            this.CancelCommand = new RelayCommand<EhrElementViewModel>(this.Cancel, this.CanCancel);
        }

        private int id;

        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        private string description;

        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        private EhrElementViewModel selectedEhrElement;

        public ICollection<EhrElementViewModel> EhrElements
        {
            get
            {
                return this.ehrElements;
            }

            set
            {
                // Assigning the same collection returns early, because Clear would otherwise empty
                // the source before AddRange copies from it.
                if (object.Equals(value, this.ehrElements))
                {
                    return;
                }

                this.ehrElements.Clear();
                this.ehrElements.AddRange(value);
            }
        }

        public MessageFieldModel SelectedMessageField
        {
            get
            {
                return this.selectedMessageField;
            }

            set
            {
                // The field is pushed into the selected element so the element and the category
                // show the same message field.
                if (this.selectedEhrElement != null )
                { 
                    this.selectedEhrElement.SelectedMessageField = value;
                }

                this.selectedMessageField = value;
                this.UpdateCommands(this.selectedEhrElement);
                this.OnPropertyChanged(() => this.SelectedMessageField);
            }
        }

        public EhrElementViewModel SelectedEhrElement
        {
            get
            {
                return this.selectedEhrElement;
            }
            set
            {
                this.AssignSelectedEhrElement(value);
            }
        }

        /// <summary>
        /// Moving the selection takes the message field away from the previous element and hands
        /// the category's current field to the new one, then refreshes bindings and commands.
        /// </summary>
        private void AssignSelectedEhrElement(EhrElementViewModel value)
        {
            if (this.selectedEhrElement != null)
            {
                this.selectedEhrElement.SelectedMessageField = null;
            }
            this.selectedEhrElement = value;
            if (this.selectedEhrElement != null)
            {
                this.selectedEhrElement.SelectedMessageField = this.SelectedMessageField;
            }

            this.OnPropertyChanged(() => this.SelectedEhrElement);
            this.UpdateCommands(this.selectedEhrElement);
        }

        public EhrElementViewModel ElementToEdit { get; set; }

        /// <summary>
        /// Set while a cancel is meant to be followed by an edit, and cleared by Cancel and by the
        /// clear-edit event.
        /// </summary>
        public bool AutoCancel { get; set; }
        /// <summary>
        /// At 0, Cancel asks for confirmation when there are dirty changes; DoCancel publishes the
        /// mapping change event only below 2 and resets this to 0.
        /// </summary>
        public int BypassCancelConfirmation { get; set; }

        /// <summary>
        /// Confirming runs DoCancel; declining keeps the element in edit, tells other categories to
        /// drop pending edits, resets both flags and reselects the element.
        /// </summary>
        private void ConfirmCancellation(EhrElementViewModel changedValue, EhrElementViewModel nextValue)
        {
            CommonDialogHelpers.ShowConfirmationDialog("Alert", "Are you sure you want leave this element and cancel your changes?", string.Empty, success =>
            {
                if (success.HasValue && success.Value)
                {
                    this.DoCancel(changedValue, nextValue);
                }
                else
                {
                    changedValue.CanEdit = false;
                    changedValue.CanSave = true;
                    this.eventAggregator.GetEvent<EhrCategoryElementClearEditEvent>().Publish(this);
                    this.AutoCancel = false;
                    this.cancelAndEdit = false;
                    this.AssignSelectedEhrElement(changedValue);
                    this.UpdateCommands(changedValue);
                }
            });
        }

        /// <summary>
        /// Refreshes CanExecute of this category's commands and, when an element is given, of that
        /// element's own commands.
        /// </summary>
        private void UpdateCommands(EhrElementViewModel element)
        {
            this.AllowEditCommand.RaiseCanExecuteChanged();
            this.CancelCommand.RaiseCanExecuteChanged();
            if (element != null)
            {
                element.SaveCommand.RaiseCanExecuteChanged();
                element.ImportTranslationTableCommand.RaiseCanExecuteChanged();
                element.ExportTranslationTableCommand.RaiseCanExecuteChanged();
                element.DeleteTranslationTableCommand.RaiseCanExecuteChanged();
                element.DeleteMappingCommand.RaiseCanExecuteChanged();
                element.AddMappingCommand.RaiseCanExecuteChanged();
            }
        }

        public void MappingBusyChanged(bool mappingBusy)
        {
            if (!mappingBusy)
            {
                UpdateCommands(this.selectedEhrElement);
            }
        }

        private EhrCategoryViewModel busyCategory = null;
        private bool cancelAndEdit = false;

        /// <summary>
        /// Remembers the other category that last started an edit, so AllowEdit can cancel its
        /// element first; this category's own publication is ignored.
        /// </summary>
        public void HandleCategoryElementEditEvent(EhrCategoryViewModel busycategory)
        {
            if (busycategory != this)
            {
                this.busyCategory = busycategory;
            }
        }

        /// <summary>
        /// Every category with a different Id drops its pending ElementToEdit and AutoCancel.
        /// </summary>
        public void ClearAllOtherEdits(EhrCategoryViewModel busyCategory)
        {
            if (busyCategory != null && busyCategory.Id != this.Id)
            {
                this.ElementToEdit = null;
                this.AutoCancel = false;
            }
        }

        /// <summary>
        /// When another category finishes a cancel, this category starts its pending edit only if
        /// it set AutoCancel and holds an ElementToEdit.
        /// </summary>
        public void HandleCategoryElementCancelEvent(EhrCategoryViewModel busycategory)
        {
            if (busycategory.Id != this.Id && ElementToEdit != null && this.AutoCancel)
            {
                Edit(this.ElementToEdit);
                this.ElementToEdit = null;
                this.busyCategory = null;
            }
        }

        /// <summary>
        /// Determines whether the edits of the element can be cancelled.
        /// </summary>
        /// <param name="ehrElementModel"></param>
        /// <returns>If Cancel action is permitted, return true.</returns>
        private bool CanCancel(EhrElementViewModel ehrElementModel)
        {
            // Cancel is possible only for an element in edit mode (CanEdit false); the result is
            // copied to the element's CanCancel so bindings can show it.
            var result = (ehrElementModel != null && !ehrElementModel.CanEdit);

            if(ehrElementModel != null)
            {
                ehrElementModel.CanCancel = result;
            }

            return result;
        }

        private bool CanEdit(EhrElementViewModel itemToEdit)
        {
            // Editing is allowed with no element passed, or for an element not already in edit.
            return (itemToEdit == null || itemToEdit.CanEdit);
        }

        private void AllowEdit(EhrElementViewModel itemToEdit)
        {
            // This uses itemToEdit, or SelectedEhrElement when none is passed, and throws if more
            // than one other element is in edit.
            var elementToEdit = itemToEdit ?? this.SelectedEhrElement;
            var toBeCanceled = this.EhrElements.SingleOrDefault(e => e.CanEdit == false && !(elementToEdit != null && e.Id == elementToEdit.Id));
            // we have to cancel other edits in our category before this one
            if (toBeCanceled != null)
            {
                // With cancelAndEdit set, DoCancel edits the selected element after restoring
                // toBeCanceled, so the selection must be set before the cancel runs.
                this.cancelAndEdit = true;
                this.AutoCancel = true;
                this.SelectedEhrElement = elementToEdit;
                this.CancelCommand.Execute(toBeCanceled);
            }
            else
            {
                // we have to cancel other edits in some other category
                if (busyCategory != null && busyCategory.Id != this.id)
                {
                    toBeCanceled = busyCategory.EhrElements.SingleOrDefault(e => e.CanEdit == false);
                    if (toBeCanceled != null)
                    {
                        // The pending edit is stored here; when the busy category's DoCancel
                        // publishes the cancel event, HandleCategoryElementCancelEvent in this
                        // category calls Edit on ElementToEdit. If a confirmation dialog is
                        // declined instead, the clear-edit event drops it.
                        this.AutoCancel = true;
                        this.cancelAndEdit = false;
                        this.ElementToEdit = itemToEdit;
                        busyCategory.CancelCommand.Execute(toBeCanceled);
                    }
                    else
                    {
                        Edit(itemToEdit);
                    }
                }
                else
                {
                    Edit(itemToEdit);
                }
            }
        }

        /// <summary>
        /// Selects the element, announces this category as busy, puts the element in edit mode with
        /// clean dirty flags, and takes a snapshot for cancelling.
        /// </summary>
        private void Edit(EhrElementViewModel itemToEdit)
        {
            this.SelectedEhrElement = itemToEdit;
            this.eventAggregator.GetEvent<EhrCategoryElementEditEvent>().Publish(this);

            itemToEdit.CanEdit = false;
            itemToEdit.IsDirty = false;

            itemToEdit.EhrMappings.ForEach(m => { m.IsDirty = false; });
            if( itemToEdit.EhrMappings != null )
            {
                itemToEdit.EhrMappings.ForEach(m => { m.IsDirty = false; });
            }

            itemToEdit.EventAggregator = eventAggregator;
            if (itemToEdit.OriginalValue == null)
            {
                // The snapshot is taken only when none exists, so a later edit keeps the first
                // snapshot that DoCancel maps back.
                itemToEdit.OriginalValue = AutoMapper.Mapper.Map<EhrElementViewModel, EhrElementViewModel>(itemToEdit, new EhrElementViewModel());
            }

            // A blank mapping row linked to the element is appended with IsDirty false, so the row
            // alone does not make Cancel ask for confirmation.
            itemToEdit.EhrMappings.Add(new EhrMappingModel { EhrElement = itemToEdit, IsDirty = false });

            UpdateCommands(this.selectedEhrElement);
        }

        public void DoCancel(EhrElementViewModel changedValue, EhrElementViewModel nextValue)
        {
            // AutoMapper copies the snapshot's values into the existing element object, so views
            // bound to that element see the restored values.
            changedValue = Mapper.Map<EhrElementViewModel, EhrElementViewModel>(changedValue.OriginalValue, changedValue);

            changedValue.CanEdit = true;
            UpdateCommands(changedValue);
            this.eventAggregator.GetEvent<EhrCategoryElementCancelEvent>().Publish(this);

            if (this.cancelAndEdit)
            {
                this.Edit(nextValue);
                this.cancelAndEdit = false;
            }
            // Values 0 and 1 publish the mapping change event, 2 or more skip it; the counter is
            // reset after every cancel.
            if (this.BypassCancelConfirmation < 2)
            {
                this.eventAggregator.GetEvent<EhrMappingChangeEvent>().Publish(this);
            }
            this.BypassCancelConfirmation = 0;
        }

        public void Cancel(EhrElementViewModel changedValue)
        {
            if (changedValue != null)
            {
                // Confirmation is asked only when the counter is 0 and the element or any of its
                // mappings is dirty; otherwise the cancel runs straight away.
                if (this.BypassCancelConfirmation == 0 && (changedValue.IsDirty || changedValue.EhrMappings.Any(m => m.IsDirty)))
                {
                    this.ConfirmCancellation(changedValue, this.selectedEhrElement);
                }
                else
                {
                    this.DoCancel(changedValue, this.selectedEhrElement);
                }
            }
            // AutoCancel is cleared after every call, including a null element.
            this.AutoCancel = false;
        }
    }
}
