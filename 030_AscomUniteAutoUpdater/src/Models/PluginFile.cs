using System;

namespace Ascom.Unite.AutoUpdater.Models
{
    /// <summary>
    /// A file of a plugin with its expected version.
    /// </summary>
    public class PluginFile
    {
        public string FileName { get; set; }

        public Version Version { get; set; }

        public long FileSize { get; set; }
    }
}
