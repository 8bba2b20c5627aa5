/*
 * Carries one detail key and nothing else.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ResultDetailDataContract
    {
        [DataMember]
        public string Key { get; set; }
    }
}
