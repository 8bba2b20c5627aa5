/*
 * Describes one data link with every related entity held as a nested contract object: application,
 * user, organization, location, event and so on. These sit beside the foreign id, the foreign
 * object type and the link kind. The class has no [DataContract] attribute, and the navigation
 * properties are virtual, so a derived type can override them.
 */
namespace Ascom.Unite.Services.DataContracts {
    public class DataLinkDataContract {
        public int Id { get; set; }
        public byte[] Timestamp { get; set; }
        public virtual ApplicationDataContract Application { get; set; }
        public virtual UserDataContract User { get; set; }
        public virtual OrganizationDataContract Organization { get; set; }
        public virtual LocationDataContract Location { get; set; }
        public virtual MessagingGroupDataContract MessagingGroup { get; set; }
        public virtual DeviceAddressDataContract DeviceAddress { get; set; }
        public virtual EventKindDataContract EventKind { get; set; }
        public virtual AssignmentAreaDataContract AssignmentArea { get; set; }
        public virtual IntegrationDataContract Integration { get; set; }
        public string ForeignId { get; set; }
        public string ForeignObjectType { get; set; }
        public DataLinkKindDataContract DataLinkKind { get; set; }
        public virtual EventDataContract Event { get; set; }
        public virtual MessageTemplateDataContract MessageTemplate { get; set; }
    }
}
