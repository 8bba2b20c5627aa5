/*
 * Describes one Ehr element: display and protocol names, criteria with an int comparison code,
 * mandatory, required, attribute and visibility flags, a repeating-segment name, an order value,
 * its mappings, its category and its integration id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    [DataContract]
    public class EhrElementDataContract : IDataExtension {
        /// <summary>
        /// This has no [DataMember], so, unlike the same-named member of the translation-data
        /// contract, it is not serialized and is left at its default after deserialization.
        /// </summary>
        public System.Guid TemplateId { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string ProtocolName { get; set; }

        [DataMember]
        public EhrCategoryDataContract EhrCategory { get; set; }

        [DataMember]
        public string Criteria { get; set; }

        [DataMember]
        public int Comparison { get; set; }

        [DataMember]
        public bool Mandatory { get; set; }

        [DataMember]
        public bool Required { get; set; }

        [DataMember]
        public bool IsAttribute { get; set; }

        [DataMember]
        public string RepeatingSegment { get; set; }

        [DataMember]
        public int Order { get; set; }

        [DataMember]
        public IEnumerable<EhrMappingDataContract> EhrMappings { get; set; }

        [DataMember]
        public bool VisibleInUi { get; set; }

        [DataMember]
        public int EhrIntegrationId { get; set; }
    }
}
