/*
 * Describes an application plugin: its identifier, version, description, the folder it lives in
 * and its plugin files.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class ApplicationPluginContract
    {
        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string PluginFolder { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new contract can be enumerated without a null check.
        /// </summary>
        [DataMember]
        public IEnumerable<PluginFileContract> PluginFiles { get; set; } = new List<PluginFileContract>();
    }
}
