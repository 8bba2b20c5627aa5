using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Reduced event data without locations, catch nets or assignments.
    /// </summary>
    [DataContract]
    public class EventLiteDataContract
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Row version bytes; pass them back unchanged.
        /// </summary>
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
        /// Module-local event id, not the same as Id.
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
        /// Gets or sets the kind.
        /// </summary>
        /// <value>The event kind.</value>
        [DataMember]
        public EventKindDataContract Kind { get; set; }

        /// <summary>
        /// Gets or sets the log category.
        /// </summary>
        /// <value>The log category.</value>
        [DataMember]
        public string LogCategory { get; set; }

        /// <summary>
        /// Not serialized.
        /// </summary>
        public Guid? TemplateId { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Not a data contract and has no DataMember attributes. It holds ids in place of an
    /// integration object and carries lite locations, so it is used outside the serializer.
    /// </summary>
    public class EventLiteWithLocationsLiteDataContract
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }

        /// <summary>
        /// Row version bytes as stored.
        /// </summary>
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the module event id
        /// </summary>
        public int ModuleEventId { get; set; }

        /// <summary>
        /// Gets or sets the assignable event levels.
        /// </summary>
        /// <value>The assignable  event levels.</value>
        public int AssignableLevels { get; set; }

        /// <summary>
        /// The same flags as EventDataContract, copied one to one.
        /// </summary>
        public bool ShowInView { get; set; }

        public bool Dispatchable { get; set; }

        public bool OperatorMode { get; set; }

        public bool RunMessagingEscalation { get; set; }

        public bool ExternalClear { get; set; }

        public bool ShowInMapping { get; set; }

        public bool AllowMapping { get; set; }

        /// <summary>
        /// Gets or sets the kind.
        /// </summary>
        /// <value>The event kind.</value>
        public EventKindDataContract Kind { get; set; }

        
        /// <summary>
        /// Plain integration id in place of an IntegrationDataContract.
        /// </summary>
        public int IntegrationId { get; set; }

        /// <summary>
        /// Id of the owning module.
        /// </summary>
        public int ModuleId { get; set; }

        /// <summary>
        /// Gets or sets the locations where subscribing downhills should apply for this event
        /// </summary>
        public ICollection<LocationLiteDataContract> Locations { get; set; }

        /// <summary>
        /// Gets or sets the effected secondary devices 
        /// </summary>
        public ICollection<CatchNetProcedureDataContract> CatchNetProcedures { get; set; }

        #endregion Public Properties
    }
}
