/*
 * One node condition: an integer Id and the condition itself as free text.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RouteNodeConditionDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Condition { get; set; }
    }
}
