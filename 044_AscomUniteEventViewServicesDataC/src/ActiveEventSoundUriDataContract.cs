/*
 * Serializable wrapper holding one sound URI as a plain string.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ActiveEventSoundUriDataContract
    {
        [DataMember]
        public string Uri { get; set; }
    }
}
