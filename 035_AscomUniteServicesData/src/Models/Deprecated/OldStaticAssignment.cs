/*
 * Data shapes for reading old static assignments. OldStaticAssignment is a row holding a location
 * and a serialized assignments blob. The two protobuf-net contracts decode that blob into a list
 * of items, each with an event id, a level, a call id and an override flag.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Ascom.Unite.Services.Data.Models.Deprecated
{
    public class OldStaticAssignment
    {
        public int Id { get; set; }
        public int LocationId { get; set; }
        public byte[] AssignmentsBlob { get; set; }
        public int AssignmentsBlobKind { get; set; }
    }

    [ProtoContract]
    [Obsolete("Just used when migrating from old static assignments.")]
    internal class OldStaticAssignmentBlob
    {
        /// <summary>
        /// ProtoMember numbers are the field tags in the stored binary data. Changing them stops
        /// existing blobs from decoding into the right properties.
        /// </summary>
        [ProtoMember(1)]
        public List<OldStaticAssignmentBlobItem> Items { get; set; }
    }

    [ProtoContract]
    [Obsolete("Just used when migrating from old static assignments.")]
    internal class OldStaticAssignmentBlobItem
    {
        [ProtoMember(1)]
        public int EventId { get; set; }

        [ProtoMember(2)]
        public int Level { get; set; }

        [ProtoMember(3)]
        public string CallId { get; set; }

        [ProtoMember(4)]
        public bool Override { get; set; }
    }
}
