/*
 * Serializable pair of an XML element holding exported template content and a revision string.
 */
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ExportedIntegrationTemplateDataContract
    {
        [DataMember]
        public System.Xml.Linq.XElement Content { get; set; }
        [DataMember]
        public string Revision { get; set; }
    }
}
