/*
 * A condition of a given type that holds diversions; together with DiversionDataContract it forms
 * a nested tree.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class DiversionConditionDataContract
    {
        [DataMember(Name = "type")]
        public int Type { get; set; }

        [DataMember(Name = "diversions")]
        public DiversionDataContract[] Diversions { get; set; }
    }
}
