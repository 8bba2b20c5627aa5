/*
 * Reads old static assignments stored as protobuf bytes and maps them to data contracts; the
 * method is marked obsolete so new uses are flagged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ascom.Unite.Services.Data.Models.Deprecated;
using Ascom.Unite.Services.DataContracts.Deprecated;
using ProtoBuf;

namespace Ascom.Unite.Services.Data.Repositories.Deprecated;

internal static class OldProtobufSerializationHelper
{
    [System.Obsolete("Just used when migrating from old static assignments.")]
    public static IEnumerable<OldStaticAssignmentDataContract> DeserializeOldStaticAssignments(byte[] bytes)
    {
        OldStaticAssignmentBlob blob;

        using (var stream = new MemoryStream(bytes))
        {
            blob = Serializer.Deserialize<OldStaticAssignmentBlob>(stream);
        }
        
        if (blob.Items != null)
        {
            // The mapping is lazy and runs on enumeration, which works because the blob is fully
            // read before the stream is disposed. A blob without items yields an empty sequence.
            return blob.Items.Select(item => new OldStaticAssignmentDataContract { EventId = item.EventId, Level = item.Level, CallId = item.CallId, Override = item.Override });
        }
        
        return Enumerable.Empty<OldStaticAssignmentDataContract>();
    }
}
