/*
 * Carries a command's outcome over the wire: identifiers, a count, a timestamp, the originator id,
 * and a fault flag with optional fault details. The extension checks a batch of results for any
 * fault.
 */
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands
{
    /// <summary>
    /// Low level command result
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public class CommandResult
    {
        public CommandResult(bool isFaulted = false)
        {
            this.IsFaulted = isFaulted;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public Guid Guid { get; set; }

        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public byte[] TimeStamp { get; set; }

        [DataMember]
        public Guid OriginatorId { get; set; }

        [DataMember]
        public bool IsFaulted { get; set; }

        [DataMember]
        public ServiceFault ServiceFault { get; set; }

        public static IEnumerable<Type> GetKnownTypes()
        {
            // Merges the fault subclasses with the CommandResult subclasses so that a ServiceFault
            // subtype inside a result deserializes; Union drops duplicates.
            return KnownTypesHelper.GetKnownTypes<ServiceFault>().Union(KnownTypesHelper.GetKnownTypes<CommandResult>());
        }

        public override string ToString()
        {
            return string.Format("Faulted : {0}", this.IsFaulted);
        }
    }

    public static class CommandResultExtensions
    {
        /// <summary>
        /// True if at least one result is faulted; an empty sequence gives false, and Any stops at
        /// the first faulted item.
        /// </summary>
        public static bool IsFaulted(this IEnumerable<CommandResult> results)
        {
            return results.Any(r => r.IsFaulted);
        }
    }
}
