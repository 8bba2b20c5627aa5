using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Pairs an event string with a display colour; Color reads as Red, not NotSet, when left
    /// unset.
    /// </summary>
    [DataContract]
    public class SupportUpgradeEventDataContract
    {
        [DataMember]
        public string EventString { get; set; }
        
        [DataMember]
        public ActiveEventColorEnumDataContract Color { get; set; }
    }
}
