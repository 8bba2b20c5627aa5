/*
 * Battery condition as an integer comparison code and a string value.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Modules.Services.DataContracts
{
    [DataContract]
    public class RtlsBatteryConditionDataContract
    {
        [DataMember(Name = "comparison")]
        public int Comparison { get; set; }

        [DataMember(Name = "value")]
        public string Value { get; set; }
    }
}
