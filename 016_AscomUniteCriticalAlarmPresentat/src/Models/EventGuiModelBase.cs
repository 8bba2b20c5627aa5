/*
 * Base for editable event models. It holds an event's name, description, display and behaviour
 * flags, integration, icon and related collections, and validates the name and the log category.
 * Name and LogCategory are checked in their setters, and ValidateName(names) reruns both along
 * with a case-insensitive uniqueness check against a supplied list. Most boolean flag setters skip
 * notification when the value is unchanged, while the other scalar setters notify on every
 * assignment. Collection properties keep one instance for the model's lifetime, and assigning them
 * replaces their contents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public abstract class EventGuiModelBase : ValidationObject
    {
        /// <summary>
        /// Added to every width assigned to DescriptionColumnWidth.
        /// </summary>
        private const double AddToTextboxWidthTofillColumn = 12;
        private int id;
        private string name;
        private string description;
        private bool visibleInPatientAssignment;
        private int assignableLevels;
        private bool showInView;
        private bool dispatchable;
        private bool operatorMode;
        private bool runMessagingEscalation;
        private bool externalClear;
        private bool showInMapping;
        private bool allowMapping;
        private IntegrationModel integration;
        private bool isEditing;
        private bool isEditingThatAllowsEventEditing;
        /// <summary>
        /// A plain List with no change notification, unlike the observable collections below.
        /// CatchNetProcedures exposes this list itself.
        /// </summary>
        private List<CatchNetProcedureModel> catchNetProcedures = new List<CatchNetProcedureModel>();
        private bool allowsEventCategoryEditing;
        private string logCategory;
        private double descriptionColumnWidth;
        private Guid iconRef;
        private int moduleEventId;
        /// <summary>
        /// Readonly, so the StaticEventElementValues setter can only replace the contents.
        /// </summary>
        private readonly ObservableCollection<StaticEventElementValueModel> _staticEventElementValues = new ObservableCollection<StaticEventElementValueModel>();
        private ObservableCollection<EventAssignmentGuiModel> eventAssignments = new ObservableCollection<EventAssignmentGuiModel>();

        protected EventGuiModelBase()
        {
            AddValidationEntry(() => Name);
            AddValidationEntry(() => LogCategory);
            // Both fields start false, so these assignments pass the equality checks and raise
            // notifications. New events default to showing in mapping and allowing mapping.
            ShowInMapping = true;
            AllowMapping = true;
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

        public int ModuleEventId { get => moduleEventId; set
            {
                moduleEventId = value;
                OnPropertyChanged(()=>ModuleEventId);
            } }

        public string Name
        {
            get => name;
            set
            {
                // Only the blank check runs here, on the incoming value before it is stored.
                // Duplicate names are caught only by ValidateName(names).
                ValidateName(value);
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        public bool VisibleInPatientAssignment
        {
            get => visibleInPatientAssignment;
            set
            {
                visibleInPatientAssignment = value;
                OnPropertyChanged(() => VisibleInPatientAssignment);
            }
        }

        public int AssignableLevels
        {
            get => assignableLevels;
            set
            {
                assignableLevels = value;
                OnPropertyChanged(() => AssignableLevels);
            }
        }

        public bool ShowInView
        {
            get => showInView;
            set
            {
                // Equal values return early, so assigning the same value again raises no
                // notification.
                if (value.Equals(showInView))
                {
                    return;
                }

                showInView = value;
                OnPropertyChanged(() => ShowInView);
            }
        }

        public bool Dispatchable
        {
            get => dispatchable;
            set
            {
                if (value.Equals(dispatchable))
                {
                    return;
                }

                dispatchable = value;
                OnPropertyChanged(() => Dispatchable);
            }
        }

        public bool OperatorMode
        {
            get => operatorMode;
            set
            {
                if (value.Equals(operatorMode))
                {
                    return;
                }

                operatorMode = value;
                OnPropertyChanged(() => OperatorMode);
            }
        }

        public bool RunMessagingEscalation
        {
            get => runMessagingEscalation;
            set
            {
                if (value.Equals(runMessagingEscalation))
                {
                    return;
                }

                runMessagingEscalation = value;
                OnPropertyChanged(() => RunMessagingEscalation);
            }
        }

        public bool ExternalClear
        {
            get => externalClear;
            set
            {
                if (value.Equals(externalClear))
                {
                    return;
                }

                externalClear = value;
                OnPropertyChanged(() => ExternalClear);
            }
        }

        public bool ShowInMapping
        {
            get => showInMapping;
            set
            {
                if (value.Equals(showInMapping))
                {
                    return;
                }

                showInMapping = value;
                OnPropertyChanged(() => ShowInMapping);
            }
        }
        public bool AllowMapping
        {
            get => allowMapping;
            set
            {
                if (value.Equals(allowMapping))
                {
                    return;
                }

                allowMapping = value;
                OnPropertyChanged(() => AllowMapping);
            }
        }

        public IntegrationModel Integration
        {
            get => integration;
            set
            {
                integration = value;
                OnPropertyChanged(() => Integration);
            }
        }


        public bool IsEditing
        {
            get => isEditing;
            set
            {
                isEditing = value;
                OnPropertyChanged(() => IsEditing);
            }
        }

        public bool IsEditingThatAllowsEventEditing
        {
            get => isEditingThatAllowsEventEditing;
            set
            {
                isEditingThatAllowsEventEditing = value;
                OnPropertyChanged(() => IsEditingThatAllowsEventEditing);
            }
        }

        /// <summary>
        /// The getter returns the live list, so items added through it change this model directly.
        /// </summary>
        public ICollection<CatchNetProcedureModel> CatchNetProcedures
        {
            get => catchNetProcedures;
            set
            {
                // Assignment copies the items into the existing list. A null value makes AddRange
                // throw ArgumentNullException.
                catchNetProcedures.Clear();
                catchNetProcedures.AddRange(value);
            }
        }

        public bool AllowsEventCategoryEditing
        {
            get => allowsEventCategoryEditing;
            set
            {
                allowsEventCategoryEditing = value;
                OnPropertyChanged(() => AllowsEventCategoryEditing);
            }
        }

        public string LogCategory
        {
            get => logCategory;
            set
            {
                // Validated with the incoming value. This setter runs both on direct assignment
                // and from EventGuiModel.Kind.
                ValidateCategory(value);
                logCategory = value;
                OnPropertyChanged(() => LogCategory);
            }
        }

        public double DescriptionColumnWidth
        {
            get => descriptionColumnWidth;
            set
            {
                descriptionColumnWidth = value;
                // The stored value is the input plus 12. Assigning 200 reads back as 212, and
                // writing that value back stores 224.
                descriptionColumnWidth = descriptionColumnWidth + AddToTextboxWidthTofillColumn;
                OnPropertyChanged(() => DescriptionColumnWidth);
            }
        }

        public Guid IconRef
        {
            get => iconRef;
            set
            {
                iconRef = value;
                OnPropertyChanged(() => IconRef);
            }
        }

        public ObservableCollection<EventAssignmentGuiModel> EventAssignments
        {
            get => eventAssignments;
            set
            {
                // Clears and refills the existing ObservableCollection so that bindings keep the
                // same instance. Clear raises a reset notification.
                EventAssignments.Clear();
                EventAssignments.AddRange(value);
            }
        }

        public ObservableCollection<StaticEventElementValueModel> StaticEventElementValues
        {
            get => _staticEventElementValues;
            set
            {
                // Same replace-contents pattern as EventAssignments, which is required here
                // because the field is readonly.
                StaticEventElementValues.Clear();
                 _staticEventElementValues.AddRange(value);
            }
        }
        

        public void ValidateName(IEnumerable<string> names)
        {
            // Order matters: the blank check clears every Name error when a name is present, so
            // the duplicate check must follow to re-add its message. The category is rechecked
            // too, so one call refreshes both registered properties.
            ValidateName(Name);
            ValidateName(Name, names);
            ValidateCategory(LogCategory);
        }

        private void ValidateName(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                AddError(() => Name, "Name cannot be empty.");
            }
            else
            {
                ClearErrors(() => Name);
            }
        }

        private void ValidateName(string value, IEnumerable<string> names)
        {
            // An empty name already has the blank error, so only a leftover duplicate message is
            // removed.
            if (string.IsNullOrEmpty(value))
            {
                RemoveError(() => Name, "Two events on the same integration can not have equal names.");
                return;
            }

            // The comparison ignores case under the invariant culture, so "Code Blue" in names
            // matches "CODE BLUE". Any match counts, so the caller's list decides whether this
            // event's own name is included.
            if (names.Select(item => item.ToUpper(CultureInfo.InvariantCulture)).Any(item => item == value.ToUpper(CultureInfo.InvariantCulture)))
            {
                AddError(() => Name, "Two events on the same integration can not have equal names.");
            }
            else
            {
                RemoveError(() => Name, "Two events on the same integration can not have equal names.");
            }
        }

        public void ValidateCategory(string value)
        {
            // Whitespace-only categories count as empty. This method is also called from the
            // LogCategory setter and from ValidateName(names).
            if (string.IsNullOrWhiteSpace(value))
            {
                AddError(() => LogCategory, "Log Category cannot be empty.");
            }
            else
            {
                ClearErrors(() => LogCategory);
            }
        }
    }
}
