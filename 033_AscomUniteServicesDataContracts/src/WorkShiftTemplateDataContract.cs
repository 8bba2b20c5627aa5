/*
 * Names a work shift template and lists its items; the item sequence is null unless the sender or
 * creating code sets it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftTemplateDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public IEnumerable<WorkShiftTemplateItemDataContract> WorkShiftItems { get; set; }
    }
}
