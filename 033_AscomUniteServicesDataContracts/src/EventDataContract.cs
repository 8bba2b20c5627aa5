using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    #region Public Classes

    /// <summary>
    /// Full event definition. Some collections are not filled by service calls, so check for null
    /// or empty before use.
    /// </summary>
    [DataContract]
    public class EventDataContract : IDataExtension
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDataContract"/> class.
        /// </summary>
        public EventDataContract() { }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Safe to call with null collections: a null Locations or CatchNetProcedures shows as 0.
        /// For example, an event with Id 5, a null name and 3 levels prints "5, null, Levels: 3,
        /// Locations: 0, CatchNets: 0".
        /// </summary>
        public override string ToString()
        {
            return $"{Id}, {Name ?? "null"}, Levels: {AssignableLevels}, Locations: {(Locations != null ? Locations.Count : 0)}, CatchNets: {(CatchNetProcedures != null ? CatchNetProcedures.Count : 0)}";
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the kind.
        /// </summary>
        /// <value>The event kind.</value>
        [DataMember]
        public EventKindDataContract Kind { get; set; }

        /// <summary>
        /// Id of the event inside its source module, not the same as Id.
        /// </summary>
        [DataMember]
        public int ModuleEventId { get; set; }

        /// <summary>
        /// Gets or sets the assignable event levels.
        /// </summary>
        /// <value>The assignable  event levels.</value>
        [DataMember]
        public int AssignableLevels { get; set; }

        [DataMember]
        public bool ShowInView { get; set; }

        [DataMember]
        public bool Dispatchable { get; set; }

        [DataMember]
        public bool OperatorMode { get; set; }

        [DataMember]
        public bool RunMessagingEscalation { get; set; }

        [DataMember]
        public bool ExternalClear { get; set; }

        [DataMember]
        public bool ShowInMapping { get; set; }

        [DataMember]
        public bool AllowMapping { get; set; }

        /// <summary>
        /// Owning integration, which may be null when it is not loaded.
        /// </summary>
        [DataMember]
        public IntegrationDataContract Integration { get; set; }

        /// <summary>
        /// Gets or sets the log category.
        /// </summary>
        /// <value>The log category.</value>
        [DataMember]
        public string LogCategory { get; set; }

        /// <summary>
        /// Gets or sets the effected locations.
        /// </summary>
        /// <value>The effected locations.</value>
        [Obsolete("This is typically not populated for service/repository calls", false)]
        public ICollection<LocationDataContract> Locations { get; set; }

        /// <summary>
        /// Gets or sets the CatchNet procedures.
        /// </summary>
        /// <value>The CatchNet procedures.</value>
        [DataMember]
        public ICollection<CatchNetProcedureDataContract> CatchNetProcedures { get; set; }

        /// <summary>
        /// Gets or sets the icon ref.
        /// </summary>
        /// <value>The icon ref.</value>
        [DataMember]
        public Guid IconRef { get; set; }

        /// <summary>
        /// Gets or sets the group ref.
        /// </summary>
        /// <value>The group ref.</value>
        [DataMember]
        public Guid GroupRef { get; set; }

        /// <summary>
        /// Gets or sets the static event element values.
        /// </summary>
        /// <value>The static event element values.</value>
        [DataMember]
        public ICollection<StaticEventElementValueDataContract> StaticEventElementValues { get; set; }

        /// <summary>
        /// Not serialized; stays null after transfer.
        /// </summary>
        public Guid? TemplateId { get; set; }

        /// <summary>
        /// Gets or sets the event assignments.
        /// </summary>
        /// <value>The event assignments.</value>
        [DataMember]
        [Obsolete("EventAssignments can be queried separately, this will not be populated", false)]
        public ICollection<EventAssignmentDataContract> EventAssignments { get; set; } = new List<EventAssignmentDataContract>();

        /// <summary>
        /// Not serialized and never sent over the wire.
        /// </summary>
        public string UniteId { get; set; }

        #endregion Public Properties
    }

    #endregion Public Classes
}
