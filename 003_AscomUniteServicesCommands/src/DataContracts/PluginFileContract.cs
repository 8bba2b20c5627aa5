using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// One file of an application plugin, as the auto updater compares it with the local copy.
    /// </summary>
    [DataContract]
    public class PluginFileContract
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public Version Version { get; set; }

        [DataMember]
        public long FileSize { get; set; }
    }
}
