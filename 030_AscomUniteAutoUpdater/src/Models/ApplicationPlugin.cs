using System;
using System.Collections.Generic;

namespace Ascom.Unite.AutoUpdater.Models
{
    /// <summary>
    /// A plugin folder of an application with the files it should hold.
    /// </summary>
    public class ApplicationPlugin
    {
        public Guid ApplicationIdentifier { get; set; }

        public string Description { get; set; }

        public string PluginFolder { get; set; }

        public List<PluginFile> PluginFiles { get; set; } = new List<PluginFile>();
    }
}
