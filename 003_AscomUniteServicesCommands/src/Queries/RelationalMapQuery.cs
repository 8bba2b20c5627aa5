/*
 * Query over relational maps, keyed by a nullable kind and an owner name. Both values are stored
 * exactly as given, including null.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class RelationalMapQuery : Query
    {
        public RelationalMapQuery(DataContracts.RelationalMapKindEnum? kind, string ownerName)
        {
            Kind = kind;
            OwnerName = ownerName;
        }

        [DataMember]
        public DataContracts.RelationalMapKindEnum? Kind { get; set; }

        [DataMember]
        public string OwnerName { get; set; }
    }
}
