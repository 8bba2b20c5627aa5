/*
 * Carries an adapter's or app's identity, version, description, module details and plugin zip
 * packages. Validate requires a non-empty Id and a Description. It reuses the existing Errors
 * dictionary, creating one only when it is null, and clears it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Command that adds or updates adapter/app information
    /// </summary>
    [DataContract]
    public class AddOrUpdateApplicationCommand : Command
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string XapName { get; set; }

        [DataMember]
        public string ModuleName { get; set; }

        [DataMember]
        public string ModuleType { get; set; }

        /// <summary>
        /// Defaults to true when the object is built with new.
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; } = true;

        [DataMember]
        public string DataLinkPluginFolder { get; set; }

        [DataMember]
        public string WarmUpRelativeUrlList { get; set; }

        [DataMember]
        public byte[] AdminPluginZip { get; set; }

        [DataMember]
        public byte[] DatalinkPluginZip { get; set; }

        public override bool Validate()
        {
            if (Errors == null)
                Errors = new Dictionary<string, string>();

            Errors.Clear();

            // The Id error is stored under the key GId, not Id.
            if (Id == Guid.Empty)
                Errors.Add("GId", "Value must be specified");

            if (string.IsNullOrEmpty(Description))
                Errors.Add("Description", "Value must be specified");

            return !Errors.Any();
        }

        /// <summary>
        /// Returns only the runtime type name, so no field values or zip bytes appear in the text.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
