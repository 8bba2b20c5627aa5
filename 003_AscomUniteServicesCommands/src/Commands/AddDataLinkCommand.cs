/*
 * Describes a link between a local record and a foreign object, and Validate collects one error
 * per missing field. Which key must identify the local record depends on Type: EventKind and
 * MessageTemplate links must have a GId, and other types must have a positive Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddDataLinkCommand : Command
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public Guid GId { get; set; }

        [DataMember]
        public DataLinkType Type { get; set; }

        [DataMember]
        public DataLinkKind Kind { get; set; }

        [DataMember]
        public string ForeignObjectType { get; set; }

        [DataMember]
        public string ForeignId { get; set; }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // With Type EventKind and Id 0 this check is skipped, and GId then decides validity
            // instead.
            if (Id <= 0 && Type != DataLinkType.EventKind && Type != DataLinkType.MessageTemplate)
            {
                Errors.Add(nameof(Id), "Value must be specified");
            }

            // For other types an empty GId is allowed, so a link with Id 7 and no GId passes.
            if (GId == Guid.Empty)
            {
                if (Type == DataLinkType.EventKind || Type == DataLinkType.MessageTemplate)
                {
                    Errors.Add(nameof(GId), "Value must be specified");
                }
            }

            if (string.IsNullOrEmpty(ForeignObjectType))
            {
                Errors.Add(nameof(ForeignObjectType), "Value must be specified");
            }

            if (string.IsNullOrEmpty(ForeignId))
            {
                Errors.Add(nameof(ForeignId), "Value must be specified");
            }

            if (ApplicationIdentifier == Guid.Empty)
            {
                Errors.Add(nameof(ApplicationIdentifier), "Value must be specified");
            }

            return Errors.Any() == false;
        }

        /// <summary>
        /// Returns only the type name, so log lines show none of the link values.
        /// </summary>
        public override string ToString()
            => GetType().Name;
    }
}
