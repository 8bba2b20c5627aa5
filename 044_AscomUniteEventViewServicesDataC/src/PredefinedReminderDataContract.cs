using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Holds one predefined reminder message with its id; GlobalSettingsDataContract carries a
    /// collection of these.
    /// </summary>
    [DataContract]
    public class PredefinedReminderDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
