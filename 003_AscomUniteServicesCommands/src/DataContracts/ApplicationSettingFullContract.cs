/*
 * Adds a previous value to the common setting parts, plus an unserialized flag.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ApplicationSettingFullContract : ApplicationSettingCommonParts
    {
        /// <summary>
        /// A public field without DataMember, so it is not serialized. It starts false on every new
        /// instance.
        /// </summary>
        public bool AfterMapDone = false;
        [DataMember]
        public string PreviousValue { get; set; }
    }
}
