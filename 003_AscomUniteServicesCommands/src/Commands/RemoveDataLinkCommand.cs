/*
 * Describes removal of data links in one of three ways chosen by DeleteKind: by Id, by GId, or by
 * foreign object type and ID. Validate always requires ApplicationIdentifier, then checks only the
 * fields the chosen kind uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class RemoveDataLinkCommand : Command
    {
        [DataMember]
        public DataLinkType Type { get; set; }

        [DataMember]
        public DeleteDataLinkKind DeleteKind { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public Guid GId { get; set; }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public string ForeignObjectType { get; set; }

        [DataMember]
        public string ForeignId { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (ApplicationIdentifier == Guid.Empty)
            {
                Errors.Add(nameof(ApplicationIdentifier), "Value must be specified");
            }

            // A DeleteKind outside the three cases matches no branch, so only the
            // ApplicationIdentifier check applies.
            switch (DeleteKind)
            {
                case DeleteDataLinkKind.ById:
                    // Zero and negative IDs both fail.
                    if (Id <= 0)
                    {
                        Errors.Add(nameof(Id), "Value must be specified");
                    }

                    // Removal by Id accepts every Type except EventKind, so MessageTemplate with
                    // Id 3 passes.
                    if (Type == DataLinkType.EventKind)
                    {
                        Errors.Add(nameof(Type), "Unsupported type");
                    }

                    break;
                case DeleteDataLinkKind.ByGId:
                    if (GId == Guid.Empty)
                    {
                        Errors.Add(nameof(GId), "Value must be specified");
                    }

                    // Removal by GId is limited to EventKind, so any other Type fails even with a
                    // valid GId.
                    if (Type != DataLinkType.EventKind)
                    {
                        Errors.Add(nameof(Type), "Unsupported type");
                    }

                    break;
                // Removal by foreign key ignores Type, Id and GId entirely.
                case DeleteDataLinkKind.ByForeign:
                    if (string.IsNullOrEmpty(ForeignObjectType))
                    {
                        Errors.Add(nameof(ForeignObjectType), "Value must be specified");
                    }

                    if (string.IsNullOrEmpty(ForeignId))
                    {
                        Errors.Add(nameof(ForeignId), "Value must be specified");
                    }

                    break;
            }

            return Errors.Any() == false;
        }

        /// <summary>
        /// Returns only the type name, so log lines carry no link values.
        /// </summary>
        public override string ToString()
            => GetType().Name;
    }
}
