using System;
using System.Xml;

namespace Ascom.Unite.AutoUpdater
{
    /// <summary>
    /// Reads the update manifest: &lt;manifest&gt;&lt;version/&gt;&lt;payload/&gt;&lt;/manifest&gt;.
    /// </summary>
    public static class XmlParser
    {
        public class Manifest
        {
            public Version Version { get; set; }

            public string Payload { get; set; }
        }

        /// <returns>The remote version (0.0.0.0 when the manifest names none) and the payload file.</returns>
        public static Manifest Parse(XmlDocument document)
        {
            var version = document.SelectSingleNode("/manifest/version")?.InnerText.Trim();
            return new Manifest
            {
                Version = string.IsNullOrEmpty(version) ? new Version(0, 0, 0, 0) : new Version(version),
                Payload = document.SelectSingleNode("/manifest/payload")?.InnerText.Trim()
            };
        }
    }
}
