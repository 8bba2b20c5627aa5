using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// A lightweight model for presenting Core's Event data that is only required for the present.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class EventLiteWithLocationLiteModel : TimestampModel
    {
        /// <summary>
        /// The lists are plain List&lt;T&gt;, not ObservableCollection, so bound views learn of
        /// changes only through the PropertyChanged raised by the setters.
        /// </summary>
        private int id;
        private string name;
        private string description;
        private int moduleEventId;
        private int assignableLevels;
        private bool showInView;
        private bool dispatchable;
        private bool operatorMode;
        private bool runMessagingEscalation;
        private bool externalClear;
        private bool showInMapping;
        private bool allowMapping;
        private EventKindModel kind;
        private int integrationId;
        private int moduleId;
        private List<int> locationIds = new ();
        private List<CatchNetProcedureModel> catchNetProcedures = new ();

        /// <summary>
        /// Gets or sets the unique id of this instance.
        /// </summary>
        public int Id
        {
            get => this.id;
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// Gets or sets the name of this instance.
        /// </summary>
        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Gets or sets the description of this instance.
        /// </summary>
        public string Description
        {
            get => this.description;
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        /// <summary>
        /// Gets or sets the id provided by the external module to identify this event.
        /// </summary>
        public int ModuleEventId
        {
            get => this.moduleEventId;
            set
            {
                this.moduleEventId = value;
                this.OnPropertyChanged(() => this.ModuleEventId);
            }
        }

        /// <summary>
        /// Gets or sets the levels of this instance.
        /// </summary>
        public int AssignableLevels
        {
            get => this.assignableLevels;
            set
            {
                this.assignableLevels = value;
                this.OnPropertyChanged(() => this.AssignableLevels);
            }
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be shown in view.
        /// </summary>
        public bool ShowInView
        {
            // Unlike EventModel, these setters have no equality check, so assigning an unchanged
            // flag still notifies.
            get => this.showInView;
            set
            {
                this.showInView = value;
                this.OnPropertyChanged(() => this.ShowInView);
            }
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be dispatchable.
        /// </summary>
        public bool Dispatchable
        {
            get => this.dispatchable;
            set
            {
                this.dispatchable = value;
                this.OnPropertyChanged(() => this.Dispatchable);
            }
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event could be transited to operator mode.
        /// </summary>
        public bool OperatorMode
        {
            get => this.operatorMode;
            set
            {
                this.operatorMode = value;
                this.OnPropertyChanged(() => this.OperatorMode);
            }
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be escalated if it remains unacknowledged.
        /// </summary>
        public bool RunMessagingEscalation
        {
            get => this.runMessagingEscalation;
            set
            {
                this.runMessagingEscalation = value;
                this.OnPropertyChanged(() => this.RunMessagingEscalation);
            }
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be able to be cleared from external system.
        /// </summary>
        public bool ExternalClear
        {
            get => this.externalClear;
            set
            {
                this.externalClear = value;
                this.OnPropertyChanged(() => this.ExternalClear);
            }
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be shown on 3d-view.
        /// </summary>
        public bool ShowInMapping
        {
            get => this.showInMapping;
            set
            {
                this.showInMapping = value;
                this.OnPropertyChanged(() => this.ShowInMapping);
            }
        }

        /// <summary>
        /// Gets or sets the flag which determines if the event should be allow mapping.
        /// </summary>
        public bool AllowMapping
        {
            get => this.allowMapping;
            set
            {
                this.allowMapping = value;
                this.OnPropertyChanged(() => this.AllowMapping);
            }
        }

        /// <summary>
        /// Gets or sets the kind of this event.
        /// </summary>
        public EventKindModel Kind
        {
            get => this.kind;
            set
            {
                this.kind = value;
                this.OnPropertyChanged(() => this.Kind);
            }
        }

        /// <summary>
        /// Gets or sets the integration id of this instance.
        /// </summary>
        public int IntegrationId
        {
            get => this.integrationId;
            set
            {
                this.integrationId = value;
                this.OnPropertyChanged(() => this.IntegrationId);
            }
        }

        /// <summary>
        /// Gets or sets the module id of this instance.
        /// </summary>
        public int ModuleId
        {
            get => this.moduleId;
            set
            {
                this.moduleId = value;
                this.OnPropertyChanged(() => this.ModuleId);
            }
        }

        /// <summary>
        /// Gets or sets the location ids of this instance.
        /// </summary>
        public ICollection<int> LocationIds
        {
            get => this.locationIds;
            set
            {
                // Assigning the list returned by the getter leaves its contents as they are.
                // A null value throws after Clear has run.
                if (!ReferenceEquals(value, this.locationIds))
                {
                    this.locationIds.Clear();
                    this.locationIds.AddRange(value);
                }
                // Raised after the contents are replaced, because the list itself gives no change
                // notification.
                this.OnPropertyChanged(() => this.LocationIds);
            }
        }

        /// <summary>
        /// Gets or sets the catchnet procedures of this instance.
        /// </summary>
        public ICollection<CatchNetProcedureModel> CatchNetProcedures
        {
            get => this.catchNetProcedures;
            set
            {
                // The same rule applies as for LocationIds: passing in the current instance
                // keeps it, and null throws after Clear.
                if (!ReferenceEquals(value, this.catchNetProcedures))
                {
                    this.catchNetProcedures.Clear();
                    this.catchNetProcedures.AddRange(value);
                }
                this.OnPropertyChanged(() => this.CatchNetProcedures);
            }
        }
    }
}
