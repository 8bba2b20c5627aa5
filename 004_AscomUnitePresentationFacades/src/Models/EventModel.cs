using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model that represents a fully assembled and, therefore, functional event.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EventModel : TimestampModel
    {
        /// <summary>
        /// The collections are created once and never replaced. Their setters copy items into the
        /// existing instance, so bindings made to the original collection keep seeing updates.
        /// </summary>
        private int id;
        private string name;
        private IntegrationModel integration;
        private int moduleEventId;
        private string description;
        private int assignableLevels;
        private EventKindModel kind;
        private bool showInView;
        private bool dispatchable;
        private bool operatorMode;
        private bool runMessagingEscalation;
        private bool externalClear;
        private bool showInMapping;
        private bool allowMapping;
        private string logCategory;
        private Guid iconRef;
        private ObservableCollection<CatchNetProcedureModel> catchNetProcedures = new ObservableCollection<CatchNetProcedureModel>();
        private ObservableCollection<StaticEventElementValueModel> staticEventElementValues = new ObservableCollection<StaticEventElementValueModel>();
        private ObservableCollection<EventAssignmentModel> eventAssignments = new ObservableCollection<EventAssignmentModel>();

        /// <summary>
        /// Gets or sets the unique id of this instance.
        /// </summary>
        public int Id 
        {
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
            get => this.id;
        }

        /// <summary>
        /// Gets or sets the name of this instance.
        /// </summary>
        public string Name
        {
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
            get => this.name;
        }

        /// <summary>
        /// Gets or sets the integration of this instance.
        /// </summary>
        public IntegrationModel Integration
        {
            set
            {
                this.integration = value;
                this.OnPropertyChanged(() => this.Integration);
            }
            get => this.integration;
        }

        /// <summary>
        /// Gets or sets the id provided by the external module to identify this event.
        /// </summary>
        public int ModuleEventId
        {
            set
            {
                this.moduleEventId = value;
                this.OnPropertyChanged(() => this.ModuleEventId);
            }
            get => this.moduleEventId;
        }      

        /// <summary>
        /// Gets or sets the description of this instance.
        /// </summary>
        public string Description 
        {
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
            get => this.description;
        }

        /// <summary>
        /// Gets or sets the levels of this instance.
        /// </summary>
        public int AssignableLevels
        {
            set
            {
                this.assignableLevels = value;
                this.OnPropertyChanged(() => this.AssignableLevels);
            }
            get => this.assignableLevels;
        }
        
        /// <summary>
        /// Gets or sets the kind of this instance.
        /// </summary>
        public EventKindModel Kind
        {
            set
            {
                this.kind = value;
                this.OnPropertyChanged(() => this.Kind);
            }
            get => this.kind;
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be shown in view.
        /// </summary>
        public bool ShowInView
        {
            set
            {
                // Boolean setters return early when the value is unchanged, so setting the same
                // value raises no notification. The plain setters in this class notify on every
                // assignment.
                if (value.Equals(this.showInView))
                {
                    return;
                }

                this.showInView = value;
                this.OnPropertyChanged(() => this.ShowInView);
            }
            get => this.showInView;
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be dispatchable.
        /// </summary>
        public bool Dispatchable
        {
            set
            {
                if (value.Equals(this.dispatchable))
                {
                    return;
                }

                this.dispatchable = value;
                this.OnPropertyChanged(() => this.Dispatchable);
            }
            get => this.dispatchable;
        }
        
        /// <summary>
        /// Gets or sets the flag which determines if the event could be transited to operator mode.
        /// </summary>
        public bool OperatorMode
        {
            set
            {
                if (value.Equals(this.operatorMode))
                {
                    return;
                }

                this.operatorMode = value;
                this.OnPropertyChanged(() => this.OperatorMode);
            }
            get => this.operatorMode;
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be escalated if it remains unacknowledged.
        /// </summary>
        public bool RunMessagingEscalation
        {
            set
            {
                if (value.Equals(this.runMessagingEscalation))
                {
                    return;
                }

                this.runMessagingEscalation = value;
                this.OnPropertyChanged(() => this.RunMessagingEscalation);
            }
            get => this.runMessagingEscalation;
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be able to be cleared from external system.
        /// </summary>
        public bool ExternalClear
        {
            set
            {
                if (value.Equals(this.externalClear))
                {
                    return;
                }

                this.externalClear = value;
                this.OnPropertyChanged(() => this.ExternalClear);
            }
            get => this.externalClear;
        }

        /// <summary>
        /// Gets or sets the catchnet procedures of this instance.
        /// </summary>
        public ICollection<CatchNetProcedureModel> CatchNetProcedures  
        {
            set
            {
                // Assigning the same collection instance returns early. Without this, Clear would
                // empty the source in the middle of the copy and leave the collection empty.
                if (Equals(value, this.catchNetProcedures))
                {
                    return;
                }

                // Clear and each Add raise CollectionChanged on the ObservableCollection, but no
                // PropertyChanged is raised for the property itself. Passing null throws after
                // Clear has already run, which leaves the collection empty.
                this.catchNetProcedures.Clear();
                foreach(var item in value)
                {
                    this.catchNetProcedures.Add(item);
                }
            }
            get => this.catchNetProcedures;
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be shown on 3d-view.
        /// </summary>
        public bool ShowInMapping
        {
            set
            {
                if (value.Equals(this.showInMapping))
                {
                    return;
                }
                this.showInMapping = value;
                this.OnPropertyChanged(() => this.ShowInMapping);
            }
            get => this.showInMapping;
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be allow mapping.
        /// </summary>
        public bool AllowMapping
        {
            set
            {
                if (value.Equals(this.allowMapping))
                {
                    return;
                }

                this.allowMapping = value;
                this.OnPropertyChanged(() => this.AllowMapping);
            }
            get => this.allowMapping;
        }

        /// <summary>
        /// Gets or sets the log category name of this event kind.
        /// </summary>
        public string LogCategory
        {
            set
            {
                this.logCategory = value;
                this.OnPropertyChanged(() => this.LogCategory);
            }
            get => this.logCategory;
        }

        /// <summary>
        /// Gets or sets the icon reference of this instance.
        /// </summary>
        public Guid IconRef
        {
            set
            {
                this.iconRef = value;
                this.OnPropertyChanged(() => this.IconRef);
            }
            get => this.iconRef;
        }

        /// <summary>
        /// Gets or sets the static event element values of this instance.
        /// </summary>
        public ICollection<StaticEventElementValueModel> StaticEventElementValues
        {
            set
            {
                // The same copy-in rule applies here: passing the same instance does nothing, and
                // a different one replaces all the items in place.
                if (Equals(value, this.staticEventElementValues))
                {
                    return;
                }

                this.staticEventElementValues.Clear();
                foreach (var item in value)
                {
                    this.staticEventElementValues.Add(item);
                }
            }
            get => this.staticEventElementValues;
        }

        /// <summary>
        /// Gets or sets the event assignment of this instance.
        /// </summary>
        public ICollection<EventAssignmentModel> EventAssignments
        {
            set
            {
                // The same copy-in rule applies here: passing the same instance does nothing, and
                // a different one replaces all the items in place.
                if (Equals(value, this.eventAssignments))
                {
                    return;
                }

                this.eventAssignments.Clear();
                foreach (var item in value)
                {
                    this.eventAssignments.Add(item);
                }
            }
            get => this.eventAssignments;
        }
    }
}
