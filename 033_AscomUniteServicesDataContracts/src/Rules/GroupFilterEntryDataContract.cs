/*
 * Data contract for one group filter entry: an integer Id and its FilterText string.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GroupFilterEntryDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string FilterText { get; set; }
    }
}
