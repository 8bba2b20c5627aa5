/*
 * Models one event condition: an event element, a comparison code and a value, validated as a
 * group. Setting the element id, the value or the comparison stores it and revalidates the whole
 * condition before raising change notification, so errors match the latest input. A condition
 * whose three fields are all unset counts as empty and carries no errors, which lets
 * EventAssignmentGuiModel tell empty rows apart from incomplete ones. The comparison labels and
 * the event element list are static and shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class EventConditionGuiModel : ValidationObject
    {
        private int id;
        /// <summary>
        /// Codes 1 to 4 are integer comparisons and make ValidateElementIntegerValue require an
        /// integer value. 0 is not a key and means no comparison was chosen.
        /// </summary>
        private static Dictionary<int, string> comparisonList = new Dictionary<int, string>
        {
            { 1, "Integer Equals" },
            { 2, "Integer Not Equals" },
            { 3, "Integer Greater Than" },
            { 4, "Integer Less Than" },
            { 5, "String Equals" },
            { 6, "String Not Equals" },
            { 7, "Regex Equals" },
            { 8, "Regex Not Equals" },
            { 9, "String Part Of" },
            { 10, "String Not Part Of" }
        };
        private int eventElementId;
        /// <summary>
        /// Static, so it is shared by all conditions. Assigning EventElementList replaces it for
        /// every instance at once.
        /// </summary>
        private static ObservableCollection<EventElementModel> eventElementList = new ObservableCollection<EventElementModel>();
        private string eventElementName;
        private string eventElementValue;
        private int comparison;
        private int comparisonType;
        private Guid? templateId;

        public EventConditionGuiModel()
        {
            AddValidationEntry(() => EventElementValue);
            AddValidationEntry(() => Comparison);
            AddValidationEntry(() => EventElementId);
        }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public static Dictionary<int, string> ComparisonList => comparisonList;
        public static ObservableCollection<EventElementModel> EventElementList { get => eventElementList; set => eventElementList = value; }

        public int EventElementId
        {
            get => eventElementId;
            set
            {
                eventElementId = value;
                // Validation runs before notification, so bound views read the errors for the new
                // value.
                Validate();
                OnPropertyChanged(() => EventElementId);
            }
        }

        public string EventElementName
        {
            get => eventElementName;
            set
            {
                eventElementName = value;
                OnPropertyChanged(() => EventElementName);
            }
        }

        public string EventElementValue
        {
            get => eventElementValue;
            set
            {
                eventElementValue = value;
                Validate();
                OnPropertyChanged(() => EventElementValue);

            }
        }

        public int Comparison
        {
            get => comparison;
            set
            {
                comparison = value;
                Validate();
                OnPropertyChanged(() => Comparison);

            }
        }

        public int ComparisonType
        {
            get => comparisonType;
            set
            {
                comparisonType = value;
                OnPropertyChanged(() => ComparisonType);
            }
        }

        public Guid? TemplateId
        {
            get => templateId;
            set
            {
                templateId = value;
                OnPropertyChanged(() => TemplateId);
            }
        }

        public void Validate()
        {
            // Empty conditions are not validated; any earlier errors are cleared when a condition
            // becomes empty.
            if (!IsEmpty())
            {
                // Order matters: ValidateElementValue clears the value errors when the value is
                // not blank, and ValidateElementIntegerValue may then add the integer error.
                // Swapping the two calls would erase that error.
                ValidateComparison(Comparison);
                ValidateElementValue(EventElementValue);
                ValidateElementIntegerValue(EventElementValue);
                ValidateEventElementId(EventElementId);
            }
            else
            {
                ClearErrors(() => Comparison);
                ClearErrors(() => EventElementValue);
                ClearErrors(() => EventElementId);
            }
        }

        public bool IsEmpty()
        {
            // Whitespace-only values count as unset. Example: element 0, value "  " and comparison
            // 0 is empty. Element 0 with comparison 5 is not empty, so it reports the missing
            // element and the missing value.
            return EventElementId == 0 && string.IsNullOrWhiteSpace(EventElementValue) && Comparison == 0;
        }

        private void ValidateComparison(int value)
        {
            if (value == 0)
            {
                AddError(() => Comparison, "Comparison cannot be empty.");
            }
            else
            {
                ClearErrors(() => Comparison);
            }
        }

        private void ValidateEventElementId(int value)
        {
            if (value == 0)
            {
                AddError(() => EventElementId, "Event Element cannot be empty.");
            }
            else
            {
                ClearErrors(() => EventElementId);
            }
        }

        private void ValidateElementValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                AddError(() => EventElementValue, "Value cannot be empty.");
            }
            else
            {
                ClearErrors(() => EventElementValue);
            }
        }

        private void ValidateElementIntegerValue(string value)
        {
            // A blank value already has the empty-value error, so no integer error is added on top
            // of it.
            if (string.IsNullOrWhiteSpace(value))
                return;

            // Example: Comparison 3 with value "abc" adds "Value must be an integer.", while "42"
            // clears it. For codes 5 to 10 this check leaves the result of ValidateElementValue as
            // it is.
            if (Comparison >= 1 && Comparison <= 4)
            {
                if (!int.TryParse(value, out _))
                {
                    AddError(() => EventElementValue, "Value must be an integer.");
                }
                else
                {
                    ClearErrors(() => EventElementValue);
                }
            }
        }
    }
}
