/*
 * Lays out a fake working folder, builds the update packages from it into a random temp root, and
 * checks them two ways. It reads each package's manifest and zip payload, and it lets the
 * auto-updater copy itself, download the Assign package from a loopback HTTP listener and apply it
 * to an install folder. Each updater step goes through Run, which calls UpdaterRun across a proxy
 * into a fresh AppDomain. xUnit makes a new instance per test, so each test gets its own root,
 * which Dispose deletes recursively.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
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

        [Fact]
        public void UpdatePackagesCarryTheClientVersionForTheAutoUpdater()
        {
            var target = BuildPackages();

            foreach (var package in new[] { "UniteAdminClient", "UniteAssign" })
            {
                var manifestDocument = new XmlDocument();
                manifestDocument.Load(Path.Combine(target, package, "manifest.xml"));
                var manifest = XmlParser.Parse(manifestDocument);
                Assert.Equal(new Version(4, 16, 3, 2), manifest.Version);
                using (var zip = ZipFile.OpenRead(Path.Combine(target, package, manifest.Payload)))
                {
                    // Entries are compared with forward slashes so the path checks hold whichever
                    // separator the archive stores.
                    var names = zip.Entries.Select(e => e.FullName.Replace('\\', '/')).ToList();
                    Assert.Contains(names, n => n.EndsWith(".exe"));
                    // The View plugin must be in the admin client's payload and absent from the
                    // Assign payload.
                    Assert.Equal(package == "UniteAdminClient", names.Any(n => n.EndsWith("View.Plugins/Plugin.dll")));
                }
            }
        }

        /// <summary>
        /// The installed app launches the updater as it does when the manifest asks for an update: the launcher
        /// copies it into $AutoUpdate, and the copy, run from there, downloads the package and applies it to the
        /// install folder. Each step runs in a domain whose base is the folder it runs from.
        /// </summary>
        [Fact]
        public void UpdaterCopyAppliesTheBuiltPackageToTheInstallFolder()
        {
            var target = BuildPackages();
            var install = Directory.CreateDirectory(Path.Combine(root, "install")).FullName;
            // Everything beside the test assembly is copied so the updater and its dependencies
            // load from the install folder.
            foreach (var file in Directory.GetFiles(Path.GetDirectoryName(typeof(UpdaterRun).Assembly.Location)))
                File.Copy(file, Path.Combine(install, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(install, "Obsolete.dll"), "old");

            var copy = Run(install, run => run.Launch());
            Assert.Equal(Path.Combine(install, AutoUpdate.AutoUpdateTemp, "Ascom.Unite.AutoUpdater.exe"), copy);
            // Run loads Part008.Tests.dll from the base folder, so the updater copy's folder needs
            // it too before the next step.
            File.Copy(typeof(UpdaterRun).Assembly.Location, Path.Combine(Path.GetDirectoryName(copy), "Part008.Tests.dll"));

            // Port 0 asks the OS for a free port, and stopping the listener releases that port for
            // HttpListener to bind.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var prefix = $"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/";
            tcp.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(prefix);
            server.Start();
            var served = Task.Run(() =>
            {
                // Answers exactly one request by mapping the URL path to a file under the package
                // target, for example the prefix plus UniteAssign/autoupdate.zip to
                // target/UniteAssign/autoupdate.zip.
                var context = server.GetContext();
                var content = File.ReadAllBytes(Path.Combine(target, context.Request.Url.AbsolutePath.TrimStart('/')));
                context.Response.OutputStream.Write(content, 0, content.Length);
                context.Response.Close();
            });
            Assert.True(Run(Path.GetDirectoryName(copy), run => run.Apply("autoupdate.zip", prefix + "UniteAssign/", install)));
            served.Wait();
            server.Close();

            Assert.Equal("4.16.3.2", FileVersionInfo.GetVersionInfo(Path.Combine(install, "Ascom.Unite.Assign.exe")).FileVersion);
            Assert.False(File.Exists(Path.Combine(install, "Obsolete.dll")));
        }

        private static T Run<T>(string baseDirectory, Func<UpdaterRun, T> step)
        {
            var domain = AppDomain.CreateDomain(baseDirectory, null, new AppDomainSetup { ApplicationBase = baseDirectory });
            try
            {
                // UpdaterRun derives from MarshalByRefObject, so the step calls a proxy and the
                // work runs in the new domain; string and bool results come back by value.
                return step((UpdaterRun)domain.CreateInstanceFromAndUnwrap(Path.Combine(baseDirectory, "Part008.Tests.dll"), typeof(UpdaterRun).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public class UpdaterRun : MarshalByRefObject
        {
            public string Launch() => AutoUpdate.CopyAutoUpdater();

            /// <summary>
            /// Blocks on the download task with Result, then hands the downloaded file to
            /// PerformUpdate for the install folder and the Assign executable name.
            /// </summary>
            public bool Apply(string remoteFile, string remotePath, string location) =>
                AutoUpdate.PerformUpdate(true, location, AutoUpdate.DownloadUpdate(remoteFile, new Uri(remotePath), null).Result, "Ascom.Unite.Assign", null, null, null);
        }

        /// <summary>
        /// Lays out what the administrative installs leave in the working folder (no MSI left to
        /// extract), then builds the update packages that the auto-updater downloads.
        /// </summary>
        private string BuildPackages()
        {
            var workingDir = Path.Combine(root, "work");
            var target = Path.Combine(root, "Updates");
            Directory.CreateDirectory(Path.Combine(workingDir, "AttachedContainer"));
            var client = typeof(FixAutoUpdateTests).Assembly.Location;
            // Both executables are copies of the test assembly, and the Assign exe checked after
            // the update comes from this copy.
            File.Copy(client, Path.Combine(Directory.CreateDirectory(Path.Combine(workingDir, @"Ascom\Unite Admin")).FullName, "Ascom.Unite.Admin.exe"));
            File.Copy(client, Path.Combine(Directory.CreateDirectory(Path.Combine(workingDir, @"Ascom\Unite Assign")).FullName, "Ascom.Unite.Assign.exe"));
            // Each plugin lands at name\name\Plugin.dll, holding its own name as text.
            foreach (var plugin in new[] { "AssignmentReport.Plugins", "View.Plugins" })
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(workingDir, plugin + @"\" + plugin)).FullName, "Plugin.dll"), plugin);

            var engine = new FakeEngine();
            engine.Variables["WixBundleOriginalSource"] = client;
            // workingDir is set after construction and read by ExtractMsiPackages, which writes
            // the packages under target.
            new FixAutoUpdate(target, "unite.local", "8443", new TestBootstrapper(engine)) { workingDir = workingDir }.ExtractMsiPackages();
            return target;
        }
    }
}
