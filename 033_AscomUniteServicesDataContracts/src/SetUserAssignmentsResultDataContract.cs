/*
 * WCF result of setting user assignments, carrying one Guid that identifies the resulting user
 * assignments version.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class SetUserAssignmentsResultDataContract
    {
        [DataMember]
        public Guid UserAssignmentsVersion { get; set; }
    }
}
