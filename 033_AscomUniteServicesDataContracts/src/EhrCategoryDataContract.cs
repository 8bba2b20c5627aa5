/*
 * Groups Ehr elements under an int id and a description. Each element has an EhrCategory member
 * that can refer back to its category.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class EhrCategoryDataContract {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public IEnumerable<EhrElementDataContract> EhrElements { get; set; }
    }
}
