/*
 * Acts as the blank entry row at the end of a shift rule: its Name, Time and overlap are read by
 * the group's CreateNewTemplateItem and then cleared. It listens to the group's TemplateItems
 * changes and to its own setters to refresh CanAddItem and the AddItem command's enabled state.
 * Its validation checks for a unique name and, under some strategies, for a unique start time.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using Prism.Commands;
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels.ExtensionMethods;

    public class ShiftTemplateItemCreatorUiModel : ShiftTemplateItemUiModel
    {
        public ShiftTemplateItemCreatorUiModel(ShiftTemplateGroupUiModel parentGroup, WorkShiftTemplateItemModel workshiftTemplateItem, WorkShiftStrategy strategy)
            : base(parentGroup, workshiftTemplateItem, strategy)
        {
            // Adding or removing items changes the count limit, so the collection event refreshes
            // CanAddItem.
            this.parentGroup.TemplateItems.CollectionChanged += this.TemplateItemsOnCollectionChanged;

            // AddItem is enabled only when a name is entered, the item limit allows another entry
            // and Validate passes.
            this.AddItem = new DelegateCommand(this.parentGroup.CreateNewTemplateItem, () => !string.IsNullOrEmpty(this.Name) && this.CanAddItem && this.Validate());
        }

        public DelegateCommand AddItem { get; private set; }

        public bool CanAddItem
        {
            get
            {
                // TemplateItems.Count includes this creator row. With a limit of 10, a count of 10
                // (nine items plus the creator) still allows one more, so a rule holds at most 10
                // items, or 20 for BreakTime and PostTask.
                int maxItems = this.parentGroup.ParentViewModel.CurrentAssignmentAreaForUnit.WorkShiftStrategy.OneOf(WorkShiftStrategy.BreakTime, WorkShiftStrategy.PostTask) ? 20 : 10;
                return (this.parentGroup.TemplateItems.Count) <= maxItems;
            }
        }

        public override string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                // Revalidates and notifies on every set, even when the value is unchanged.
                this.name = value;
                this.AddItem.RaiseCanExecuteChanged();
                this.Validate();
                this.OnPropertyChanged(() => this.CanAddItem);
                this.OnPropertyChanged(() => this.Name);
            }
        }

        public override string Time
        {
            get
            {
                return this.time;
            }

            set
            {
                // Only a changed value refreshes the command. This setter does not call Validate.
                if (this.time != value)
                {
                    this.time = value;
                    this.AddItem.RaiseCanExecuteChanged();
                    this.OnPropertyChanged(() => this.CanAddItem);
                    this.OnPropertyChanged(() => this.Time);
                }
            }
        }

        public override int ShiftOverlapTimeInMinutes
        {
            get
            {
                return this.shiftOverlapTimeInMinutes;
            }

            set
            {
                this.shiftOverlapTimeInMinutes = value;
                this.AddItem.RaiseCanExecuteChanged();
                this.Validate();
                this.OnPropertyChanged(() => this.CanAddItem);
                this.OnPropertyChanged(() => this.ShiftOverlapTimeInMinutes);
            }
        }

        public override bool Validate()
        {
            // ValidateCondition's result is treated as "error found" and OR-ed into result, which
            // is negated at the end.
            bool result = this.ValidateCondition(this.NotSameNameAsOtherItem(), () => this.Name, "Shift name must be unique within the shift rule");

            // Start-time checks apply for the strategies whose shifts need a start time to be
            // saved (see the shift's own Validate) or when the area starts shifts automatically.
            if (this.type == WorkShiftStrategy.Shift || this.type == WorkShiftStrategy.Platoon || this.parentGroup.ParentViewModel.CurrentAssignmentAreaForUnit.UsesAutomaticShiftStart)
            {
                result |= this.ValidateCondition(this.HasInvalidTime(), () => this.Time, "Shift start time must be set");
                result |= this.ValidateCondition(this.NotSameTimeAsOtherItemAndNameGiven(), () => this.Time, "Shift start time must be unique within the shift rule");
            }

            return !result;
        }

        public override bool CheckIsValid()
        {
            // The creator row always reports itself as valid here, whatever Validate says.
            return true;
        }

        private void TemplateItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            this.OnPropertyChanged(() => this.CanAddItem);
            this.AddItem.RaiseCanExecuteChanged();
        }

        public Func<bool> NotSameTimeAsOtherItemAndNameGiven()
        {
            // A clash exists when another non-creator item has a time that parses as "hh\:mm" and
            // equals this time, and this row has a name.
            return () => this.parentGroup.TemplateItems.Where(item => (item != this) && !(item is ShiftTemplateItemCreatorUiModel)).Any(item => item.Time.ToTimeSpan("hh\\:mm").HasValue && this.Time == item.Time) && !string.IsNullOrEmpty(this.Name);
        }
    }
}
