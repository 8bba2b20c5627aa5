using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using Ascom.Unite.AutoUpdater;
using Ascom.Unite.Installer.Unite.Presentation.Client;
using Xunit;

namespace Part008.Tests
{
    public class FixAutoUpdateTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>
        /// Lays out what the administrative installs leave in the working folder (no MSI left to
        /// extract), then builds the update packages that the auto-updater downloads.
        /// </summary>
        [Fact]
        public void UpdatePackagesCarryTheClientVersionForTheAutoUpdater()
        {
            var workingDir = Path.Combine(root, "work");
            var target = Path.Combine(root, "Updates");
            Directory.CreateDirectory(Path.Combine(workingDir, "AttachedContainer"));
            var client = typeof(FixAutoUpdateTests).Assembly.Location;
            File.Copy(client, Path.Combine(Directory.CreateDirectory(Path.Combine(workingDir, @"Ascom\Unite Admin")).FullName, "Ascom.Unite.Admin.exe"));
            File.Copy(client, Path.Combine(Directory.CreateDirectory(Path.Combine(workingDir, @"Ascom\Unite Assign")).FullName, "Ascom.Unite.Assign.exe"));
            foreach (var plugin in new[] { "AssignmentReport.Plugins", "View.Plugins" })
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(workingDir, plugin + @"\" + plugin)).FullName, "Plugin.dll"), plugin);

            var engine = new FakeEngine();
            engine.Variables["WixBundleOriginalSource"] = client;
            var fixAutoUpdate = new FixAutoUpdate(target, "unite.local", "8443", new TestBootstrapper(engine)) { workingDir = workingDir };
            fixAutoUpdate.ExtractMsiPackages();

            foreach (var package in new[] { "UniteAdminClient", "UniteAssign" })
            {
                var manifestDocument = new XmlDocument();
                manifestDocument.Load(Path.Combine(target, package, "manifest.xml"));
                var manifest = XmlParser.Parse(manifestDocument);
                Assert.Equal(new Version(4, 16, 3, 2), manifest.Version);
                using (var zip = ZipFile.OpenRead(Path.Combine(target, package, manifest.Payload)))
                {
                    var names = zip.Entries.Select(e => e.FullName.Replace('\\', '/')).ToList();
                    Assert.Contains(names, n => n.EndsWith(".exe"));
                    Assert.Equal(package == "UniteAdminClient", names.Any(n => n.EndsWith("View.Plugins/Plugin.dll")));
                }
            }
        }
    }
}
