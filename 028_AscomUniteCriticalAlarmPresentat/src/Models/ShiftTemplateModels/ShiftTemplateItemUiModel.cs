/*
 * Represents one shift inside a shift template group. Edits to Name, Time and overlap minutes are
 * validated, and each valid edit is pushed to the group through UpdateTemplateItem. Every edit
 * also ends by refreshing the parent view model's start/stop commands. Populate copies the edited
 * values and the group's weekday flags into the underlying WorkShiftTemplateItemModel. Validation
 * requires a name that is unique within the group ignoring case. Start-time checks also apply for
 * the Optimized and Platoon strategies or when the area uses automatic shift start.
 */
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels.ExtensionMethods;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ViewModels;
using Prism.Commands;
using System;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.ShiftTemplateModels
{
    public class ShiftTemplateItemUiModel : ValidationObject, IDisposable
    {
        public BusyWaiter BusyWaiter { get; } = new BusyWaiter();
        protected readonly WorkShiftTemplateItemModel templateItem;
        protected readonly ShiftTemplateGroupUiModel parentGroup;
        protected readonly WorkShiftStrategy type;

        protected string name;
        protected string time;
        protected int shiftOverlapTimeInMinutes;

        /// <summary>
        /// Holds the last name that passed validation, so LostFocusCommand can restore it.
        /// </summary>
        protected string prevName;
        protected DateTime? prevTimetime;
        protected int prevShiftOverlapTimeInMinutes;

        protected bool showShiftOverlapTimeInMinutes;

        public ShiftTemplateItemUiModel(ShiftTemplateGroupUiModel parentGroup, WorkShiftTemplateItemModel workshiftTemplateItem,
            WorkShiftStrategy type)
        {
            this.parentGroup = parentGroup;
            this.type = type;
            this.templateItem = workshiftTemplateItem;

            this.name = templateItem.Name;
            this.prevName = name;

            // A start of 7:30 shows as "07:30"; a null start leaves the text null.
            this.time = templateItem.Start?.ToString(@"hh\:mm");
            this.shiftOverlapTimeInMinutes = templateItem.ShiftOverlapTimeInMinutes ?? 0;

            this.showShiftOverlapTimeInMinutes = true;


            DeleteItem = new DelegateCommand(() =>
            {
                parentGroup.RemoveTemplateItem(this);
            });

            // On leaving the field with an invalid name, the last valid name is restored.
            // Validation then runs again so the stale error is cleared.
            LostFocusCommand = new DelegateCommand(() =>
            {
                if (!Validate())
                {
                    name = prevName;
                    OnPropertyChanged(() => Name);
                    Validate();
                }
            });

        }

        public void SaveDataOnDropdownClose()
        {
            if (Validate())
            {
                parentGroup.UpdateTemplateItem(this);
            }
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                // An invalid name stays in the field so the view can show its error. It is not
                // pushed to the group and does not replace prevName.
                name = value;
                if (Validate())
                {
                    parentGroup.UpdateTemplateItem(this);
                    OnPropertyChanged(() => Name);
                    prevName = name;
                }
                parentGroup.ParentViewModel.UpdateStartStopCommands();
            }
        }

        public virtual string Time
        {
            get
            {
                return time;
            }
            set
            {
                // The masked input reports an empty field as "__:__", so it is stored as null like
                // an unset time.
                if (value == "__:__")
                {
                    value = null;
                }

                // Skips validation and the group update when nothing changed, including "__:__"
                // arriving while the time is already null.
                if (time == value)
                {
                    return;
                }

                time = value;
                if (Validate())
                {
                    parentGroup.UpdateTemplateItem(this);
                    OnPropertyChanged(() => Time);
                }
                parentGroup.ParentViewModel.UpdateStartStopCommands();
            }
        }


        public virtual int ShiftOverlapTimeInMinutes
        {
            get => shiftOverlapTimeInMinutes;
            set
            {
                // Same early exit as Time: unchanged values trigger no validation or group update.
                if (shiftOverlapTimeInMinutes == value) return;
                shiftOverlapTimeInMinutes = value;
                if (Validate())
                {
                    parentGroup.UpdateTemplateItem(this);
                    OnPropertyChanged(() => ShiftOverlapTimeInMinutes);
                }
                parentGroup.ParentViewModel.UpdateStartStopCommands();
            }
        }

        public bool ShowShiftOverlapTimeInMinutes
        {
            get => showShiftOverlapTimeInMinutes;
            set
            {
                showShiftOverlapTimeInMinutes = value;
                OnPropertyChanged(() => ShowShiftOverlapTimeInMinutes);
            }
        }

        public WorkShiftTemplateItemModel WorkshiftTemplateItem { get => templateItem; }

        public DelegateCommand DeleteItem { get; }
        public DelegateCommand LostFocusCommand { get; }
        public DelegateCommand RoleItems_OnDropDownClosed { get; }

        public void Populate()
        {
            templateItem.Group = parentGroup.Group;
            templateItem.Name = Name;
            templateItem.Monday = parentGroup.Monday;
            templateItem.Tuesday = parentGroup.Tuesday;
            templateItem.Wednesday = parentGroup.Wednesday;
            templateItem.Thursday = parentGroup.Thursday;
            templateItem.Friday = parentGroup.Friday;
            templateItem.Saturday = parentGroup.Saturday;
            templateItem.Sunday = parentGroup.Sunday;
            // Text that does not parse, or a null time, gives a null Start.
            templateItem.Start = time.ToTimeSpan("hh\\:mm");

            templateItem.ShiftOverlapTimeInMinutes = ShiftOverlapTimeInMinutes;
        }

        public virtual bool Validate()
        {
            // The results are combined with |= so every check runs and records its error, even
            // after an earlier one fails. The method returns true only when none of the conditions
            // held.
            var isInvalidCandidate = ValidateCondition(HasName(), () => Name, "The shift must have a name");

            isInvalidCandidate |= ValidateCondition(NotSameNameAsOtherItem(), () => Name, "Shift name must be unique within the shift rule");

            if (type == WorkShiftStrategy.Optimized || type == WorkShiftStrategy.Platoon 
                 || parentGroup.ParentViewModel.CurrentAssignmentAreaForUnit.UsesAutomaticShiftStart)
            {
                isInvalidCandidate |= ValidateCondition(HasInvalidTime(), () => Time, "Shift start time must be set");
                isInvalidCandidate |= ValidateCondition(NotSameTimeAsOtherItem(), () => Time, "Shift start time must be unique within the shift rule");
            }

            return !isInvalidCandidate; ;
        }

        /// <summary>
        /// Checks the same rules without recording errors; as in Validate, Platoon alone triggers
        /// the time checks.
        /// </summary>
        public virtual bool CheckIsValid()
        {
            var isInvalid = HasName().Invoke() || NotSameNameAsOtherItem().Invoke();
            
            if (type == WorkShiftStrategy.Optimized || type == WorkShiftStrategy.Platoon
                 || parentGroup.ParentViewModel.CurrentAssignmentAreaForUnit.UsesAutomaticShiftStart)
            {
                isInvalid |= HasInvalidTime().Invoke() || NotSameTimeAsOtherItem().Invoke();
            }
            return !isInvalid;
        }

        /// <summary>
        /// Returns true when Time is null or does not parse as hh:mm.
        /// </summary>
        public Func<bool> HasInvalidTime() => () => !Time.ToTimeSpan("hh\\:mm").HasValue;

        public Func<bool> HasName() => () => string.IsNullOrEmpty(Name);

        /// <summary>
        /// Returns true when another item's time parses and is the same string. For example,
        /// "08:00" in two items counts as a clash. Creator rows are excluded so the entry row does
        /// not clash with itself.
        /// </summary>
        public Func<bool> NotSameTimeAsOtherItem() =>
            () => parentGroup.TemplateItems.Where(item => item != this && !(item is ShiftTemplateItemCreatorUiModel))
                .Any(item => item.Time.ToTimeSpan("hh\\:mm").HasValue && Time == item.Time);

        public Func<bool> NotSameNameAsOtherItem()
        {
            return () =>
            {
                var templateItems = parentGroup.TemplateItems.Where(item => item != this && !(item is ShiftTemplateItemCreatorUiModel));

                // Both sides are upper-cased with the current UI culture and then compared
                // ordinally, with null treated as empty. So "day" and "Day" clash.
                var uppercaseName = (Name ?? string.Empty).ToUpper(CultureInfo.CurrentUICulture);
                return templateItems.Any(item => string.CompareOrdinal(uppercaseName, (item.Name ?? string.Empty).ToUpper(CultureInfo.CurrentUICulture)) == 0);
            };
        }

        public void Dispose()
        {

        }
    }
}
