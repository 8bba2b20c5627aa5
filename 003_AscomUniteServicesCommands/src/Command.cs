/*
 * Abstract base for serializable commands: each instance starts with an empty error map and a
 * fresh originator id, and each subclass decides validity in Validate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands
{
    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public abstract class Command
    {
        protected Command()
        {
            Errors = new Dictionary<string, string>();
            // A new Guid for each instance; a deserialized command carries the sender's value
            // instead.
            OriginatorId = Guid.NewGuid();
        }

        [DataMember]
        public Dictionary<string, string> Errors { get; set; }

        [DataMember]
        public Guid OriginatorId { get; private set; }

        public abstract bool Validate();

        public static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesHelper.GetKnownTypes<Command>();
        }
    }
}
