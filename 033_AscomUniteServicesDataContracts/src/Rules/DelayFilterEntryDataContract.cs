/*
 * Serializable entry pairing an integer Delay with a FilterText string, keyed by an integer Id;
 * all three travel as data members.
 */
namespace Ascom.Unite.Services.DataContracts.Rules
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DelayFilterEntryDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int Delay { get; set; }

        [DataMember]
        public string FilterText { get; set; }
    }
}
