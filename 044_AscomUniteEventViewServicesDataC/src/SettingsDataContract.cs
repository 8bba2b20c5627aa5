using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Carries no DataContract attribute, so the DataMember mark on InstallerProperties has no
    /// effect on how this type is serialized.
    /// </summary>
    public class SettingsDataContract
    {
        /// <summary>
        /// Key is the property name and value is the value. Property name is the same as &lt;Properties&gt; in EventView.InstallerConfiguration.OptionSwitches.xml.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> InstallerProperties { get; set; }
    }
}
