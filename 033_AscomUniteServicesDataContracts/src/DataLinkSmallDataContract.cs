/*
 * A flattened counterpart of the full data link. Each related object is replaced by its key, int?
 * for most and Guid? for the event kind and message template, so null means no key is set. Only
 * ApplicationIdentifier is a non-nullable Guid and always holds a value.
 */
using System;

namespace Ascom.Unite.Services.DataContracts {
    public class DataLinkSmallDataContract {
        public int Id { get; set; }
        public byte[] Timestamp { get; set; }
        public virtual Guid ApplicationIdentifier { get; set; }
        public virtual int? UserId { get; set; }
        public virtual int? OrganizationId { get; set; }
        public virtual int? LocationId { get; set; }
        public virtual int? MessagingGroupId { get; set; }
        public virtual int? DeviceAddressId { get; set; }
        public virtual Guid? EventKindId { get; set; }
        public virtual int? AssignmentAreaId { get; set; }
        public virtual int? IntegrationId { get; set; }
        public string ForeignId { get; set; }
        public string ForeignObjectType { get; set; }
        public DataLinkKindDataContract DataLinkKind { get; set; }
        public virtual int? EventId { get; set; }
        public virtual Guid? MessageTemplateId { get; set; }
    }
}
