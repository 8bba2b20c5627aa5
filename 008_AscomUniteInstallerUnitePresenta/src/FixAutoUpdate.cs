/*
 * Rebuilds the client download and auto-update packages from the bundle that is running.
 * ExtractMsisAndTheirContent drives the steps in a fixed order inside one random temp folder.
 * First it copies the bundle exe and a server-settings XML into a zip placed beside the target
 * folder. Next it unbinds the bundle, admin-extracts each attached MSI, and moves the plugin
 * folders under the admin client. Last, each client folder is zipped with a manifest.xml into the
 * target folder. The temp folder is deleted afterwards, whether the steps succeed or fail.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Tools.WindowsInstallerXml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
    internal class FixAutoUpdate
    {
        private readonly string bundlePath;
        private readonly string targetFolder;

        private readonly string serverHost;
        private readonly string serverPort;
        private readonly BootstrapperApplication bootstrapperApplication;
        internal string workingDir;

        public FixAutoUpdate(string targetFolder, string serverHost, string serverPort, BootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
            // WixBundleOriginalSource is the Burn variable that holds the path of the bundle exe
            // as it was launched. That path is both copied into the client zip and unbound.
            bundlePath = this.bootstrapperApplication.Engine.StringVariables["WixBundleOriginalSource"];
            this.targetFolder = targetFolder;
            this.serverHost = serverHost;
            this.serverPort = serverPort;
        }

        /// <summary>
        /// Returns 0 when every step succeeds and -1 when any step throws; the exception text goes
        /// to the error log instead of reaching the caller.
        /// </summary>
        public int ExtractMsisAndTheirContent()
        {
            var retValue = 0;

            // The path is only built here. The folder comes into being when
            // PutClientZipInApplicationVirtualDir creates a subfolder inside it, because
            // CreateDirectory also creates missing parents.
            workingDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            try
            {
                PutClientZipInApplicationVirtualDir();

                ExtractComponentInstallersFromBundle(workingDir);

                ExtractMsiPackages();
            }
            catch(Exception e)
            {
                ErrorLog(e.ToString());
                retValue = -1;
            }
            finally
            {
                if (Directory.Exists(workingDir))
                {
                    var dir = new DirectoryInfo(workingDir);
                    // Recursive Directory.Delete fails on read-only entries, and files unpacked
                    // from the MSIs can carry that attribute, so the attribute is cleared on the
                    // whole tree first.
                    ClearReadOnly(dir);
                    Directory.Delete(workingDir, true);
                }
            }

            return retValue;
        }

        internal void ExtractMsiPackages()
        {
            // The unbinder writes the bundle's attached payloads to the AttachedContainer folder.
            // Each of them is unpacked by msiexec straight into workingDir, which produces the
            // client and plugin folders used below.
            foreach (var certFile in Directory.GetFiles(Path.Combine(workingDir, "AttachedContainer")))
            {
                var fileToExtract = Path.Combine(workingDir, certFile);
                DebugLog("Extracting {0}", fileToExtract);
                ExtractMsiPackage(fileToExtract, workingDir);
            }

            var pluginsFolders = new[]{"AssignmentReport.Plugins", "View.Plugins"};
            foreach (var plugin in pluginsFolders)
            {
                // This must run before the zips are built so the plugin folders end up inside the
                // Unite Admin archive.
                MovePluginToUniteClient(plugin, @"Ascom\Unite Admin");
            }

            // Each pair gives the folder under workingDir to zip, then the name of the output
            // subfolder under targetFolder.
            var clientPackages = new[]
            {
                new[] {@"Ascom\Unite Admin", "UniteAdminClient"},
                new[] {@"Ascom\Unite Assign", "UniteAssign"}
            };

            foreach (var package in clientPackages)
            {
                CreateUpdateZipAndManifest(package);
            }
        }

        private void PutClientZipInApplicationVirtualDir()
        {
            StandardLog("PutClientZipInApplicationVirtualDir");
            var tempZipFolder = Path.Combine(workingDir, "Installer.Unite.Clients.zip");
            Directory.CreateDirectory(tempZipFolder);

            var executablePackageNamePart = bootstrapperApplication.Engine.StringVariables["WixBundleVersion"];

            // An informational version in the running assembly overrides WixBundleVersion. For
            // example, bundle C:\x\Setup.exe with version 1.2.3 gives "Setup v1.2.3.exe".
            var assemblyVersionAttribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
            if (assemblyVersionAttribute.Any())
            {
                var assemblyVersion = assemblyVersionAttribute[0] as AssemblyInformationalVersionAttribute;
                if (assemblyVersion != null)
                {
                    executablePackageNamePart = assemblyVersion.InformationalVersion;
                }
            }

            var executablePackageName = Path.Combine(tempZipFolder, Path.GetFileNameWithoutExtension(bundlePath) + $" v{executablePackageNamePart}.exe");
            FileCopyWithErrorLog(bundlePath, executablePackageName);

            // This produces
            // <serversettings><ServerHost>…</ServerHost><ServerPort>…</ServerPort></serversettings>,
            // written beside the copied exe.
            var settings = new XDocument(new XElement("serversettings", new XElement("ServerHost", serverHost), new XElement("ServerPort", serverPort)));
            settings.Save(Path.Combine(tempZipFolder, "Unite.serversettings.xml"));

            // The ".." segment places the zip in the Presentation.Silverlight.Web folder that sits
            // beside targetFolder.
            var uniteClientsPackagePath = Path.Combine(targetFolder, @"..\Presentation.Silverlight.Web\", "Installer.Unite.Clients.zip");
            ZipWithOverwrite(tempZipFolder, uniteClientsPackagePath);
        }

        private void FileCopyWithErrorLog(string source, string dest)
        {
            try
            {
                File.Copy(source, dest);
            }
            catch (Exception)
            {
                ErrorLog($"Cannot copy {source} to {dest}");
                // The rethrow lets ExtractMsisAndTheirContent return -1; the log line records
                // which paths failed.
                throw;
            }
        }

        private void CreateUpdateZipAndManifest(IReadOnlyList<string> package)
        {
            // For example, {"Ascom\Unite Admin", "UniteAdminClient"} zips workingDir\Ascom\Unite
            // Admin into targetFolder\UniteAdminClient\autoupdate.zip, then writes manifest.xml
            // next to it.
            var pacakgeName = package[1];

            StandardLog("CreateUpdateZipAndManifest " + pacakgeName);

            var relativePath = package[0];

            var sourceDirectoryName = GetFullPath(relativePath);

            var version = string.Empty;

            var autoUpdateExes = Directory.GetFiles(sourceDirectoryName, "*.exe");
            foreach (var s in autoUpdateExes)
            {
                // Every exe except the auto-updater overwrites the version, so with several exes
                // the last one returned wins. With none, the manifest gets an empty version.
                if (!s.EndsWith(@"\Ascom.Unite.Autoupdater.exe", StringComparison.InvariantCultureIgnoreCase))
                {
                    version = FileVersionInfo.GetVersionInfo(s).FileVersion;
                }
            }

            var destFolder = Path.Combine(targetFolder, pacakgeName);
            Directory.CreateDirectory(destFolder);

            var destFullPath = Path.Combine(destFolder, "autoupdate.zip");
            ZipWithOverwrite(sourceDirectoryName, destFullPath);

            var manifest = new XDocument(new XElement("manifest",
                                                                new XElement("version", version),
                                                                new XElement("payload", "autoupdate.zip")
                                                        ));
            manifest.Save(Path.Combine(destFolder, "manifest.xml"));
        }

        private void ZipWithOverwrite(string sourceDirectoryName, string destinationArchiveFileName)
        {
            DebugLog($"Zipping {sourceDirectoryName} into {destinationArchiveFileName}");
            // ZipFile.CreateFromDirectory throws when the destination file already exists, so any
            // earlier archive is removed first.
            File.Delete(destinationArchiveFileName);
            ZipFile.CreateFromDirectory(sourceDirectoryName, destinationArchiveFileName);
        }

        private void MovePluginToUniteClient(string plugin, string uniteClientFolder)
        {
            var dest = Path.Combine(workingDir, uniteClientFolder, plugin);
            // For example, "View.Plugins" moves workingDir\View.Plugins\View.Plugins to
            // workingDir\Ascom\Unite Admin\View.Plugins.
            Directory.Move(GetFullPath(plugin + @"\" + plugin), dest);
        }

        private string GetFullPath(string relativePath)
        {
            return Path.Combine(workingDir, relativePath);
        }

        public void ExtractMsiPackage(string msiPath, string startupPath)
        {
            StandardLog($"Extracting {msiPath}");
            // /a makes an administrative install, which only unpacks files under TARGETDIR, and
            // /qn suppresses all UI. A non-zero msiexec exit code is treated as a failure.
            var arguments = $"/a \"{msiPath}\" /qn TARGETDIR=\"{startupPath}\"";

            var processStartInfo = new ProcessStartInfo();
            try
            {
                processStartInfo.FileName = @"msiexec.exe";
                processStartInfo.Arguments = arguments;
                processStartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                processStartInfo.CreateNoWindow = true;
                processStartInfo.UseShellExecute = false;

                var process = Process.Start(processStartInfo);
                // Process.Start can return null when no new process is started. In that case there
                // is nothing to wait for and no exit code to check.
                process?.WaitForExit();
                if (process != null && process.ExitCode != 0)
                {
                    throw new InvalidOperationException($"msiexec failed to extract {msiPath} with exit code {process.ExitCode}");
                }
            }
            catch (Exception ex)
            {
                DebugLog($"Error in ExtractMsiPackage. {ex}");
                throw;
            }
        }

        private void ClearReadOnly(DirectoryInfo directory)
        {
            // The folder's own attribute is cleared along with its files, and then the method
            // recurses into every subfolder.
            directory.Attributes &= ~FileAttributes.ReadOnly;
            foreach (var file in directory.GetFiles())
            {
                file.Attributes &= ~FileAttributes.ReadOnly;
            }
            foreach (var subDir in directory.GetDirectories())
            {
                ClearReadOnly(subDir);
            }
        }

        private void ExtractComponentInstallersFromBundle(string tmpFolder)
        {
            Unbinder unbinder = null;

            try
            {
                unbinder = new Unbinder();
                unbinder.Message += MessageEventHandlerMethod;
                // The bundle's contents are written to tmpFolder, including the AttachedContainer
                // folder that ExtractMsiPackages reads.
                unbinder.Unbind(bundlePath, OutputType.Bundle, tmpFolder);
            }
            catch (Exception e)
            {
                // An exception here is only logged, so ExtractMsisAndTheirContent goes on to the
                // next step.
                ErrorLog(e.ToString());
            }
            finally
            {
                // DeleteTempFiles runs in finally, so the unbinder's own scratch files are removed
                // even when unbinding throws.
                unbinder?.DeleteTempFiles();
            }
        }

        private void DebugLog(string format, params object[] p)
        {
            // string.Format is used only when arguments are given. A message with braces but no
            // arguments, such as exception text, is therefore logged unchanged instead of throwing
            // a FormatException.
            bootstrapperApplication.Engine.Log(LogLevel.Verbose,
                                               p.Length == 0 ? format : string.Format(format, p));
        }

        private void ErrorLog(string format, params object[] p)
        {
            bootstrapperApplication.Engine.Log(LogLevel.Error,
                                               p.Length == 0 ? format : string.Format(format, p));
        }

        private void StandardLog(string format, params object[] p)
        {
            bootstrapperApplication.Engine.Log(LogLevel.Standard,
                                               p.Length == 0 ? format : string.Format(format, p));
        }
        private void MessageEventHandlerMethod(object sender, MessageEventArgs e)
        {
            // Unbinder messages go to the verbose log with their id, level, resource and source
            // lines.
            DebugLog("MESSAGE: ID: {0}, LEVEL: {1}, RESOURCE: {2}, LINES: {3}", e.Id, e.Level, e.ResourceName, e.SourceLineNumbers);
        }
    }
}
