/*
 * Runs both halves of a self-update. In the application, UpdateIfNecessary downloads a version
 * manifest and compares it with the entry assembly's file version and the plugin files on disk.
 * When anything differs, it copies this updater into a $AutoUpdate subfolder with side files
 * (title, icon, logo, plugin list), starts that copy with a quoted command line and shuts the
 * application down. DownloadUpdate saves a payload into the $AutoUpdate folder. PerformUpdate
 * deletes the old files inside a TransactionScope, unpacks a ZIP or MSI, moves plugin folders out
 * of $AutoUpdate and commits. GetAutoUpdaterInfo must run before anything reads the shared static
 * location fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using ChinhDo.Transactions;
using System.Transactions;
using Ascom.Unite.AutoUpdater.Models;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Windows.Resources;

namespace Ascom.Unite.AutoUpdater
{
    public class AutoUpdate
    {
        /// <summary>
        /// Static and replaceable through SetRemoteDownloader; every manifest and payload download
        /// in this class goes through it.
        /// </summary>
        private static IDownloader remoteDownloader = new RemoteDownloader();

        /// <summary>
        /// Name of the working folder. PerformUpdate keeps it out of its deletion list, and
        /// payloads, plugin folders and the updater copy are placed in it.
        /// </summary>
        public const string AutoUpdateTemp = "$AutoUpdate";
        /// <summary>
        /// Filled by GetAutoUpdaterInfo from this assembly's own location.
        /// RemoveTempFolderIfNecessary, PluginsNeedsUpdate and CopyAutoUpdater build paths from
        /// these fields, so these are null until that method runs.
        /// </summary>
        private static Assembly autoUpdaterAssembly;
        private static string autoUpdaterPath;
        private static string autoUpdaterDir;
        private static string autoUpdaterFile;

        /// <summary>
        /// Perform an update.
        /// </summary>
        /// <param name="updateApplication">Set to false if only doing plugin updates.</param>
        /// <param name="location">Path to the folder where ASCOM Unite is located. The root of the installation.</param>
        /// <param name="updateFile">The file to be installed. Could be either a MSI-package or a ZIP-file. Is only relevant when updateApplication is set to true.</param>
        /// <param name="processName">The name of the calling process.</param>
        /// <param name="prog">Use this to be able to set progress on a UI.</param>
        /// <param name="setDialogMsg">Use this to be able to update the dialog, for example to inform the user why the dialog does not close. This usually means that we are waiting for devices to shutdown.</param>
        /// <param name="pluginInfo">If set then this contains the plugin information.</param>
        public static bool PerformUpdate(bool updateApplication, string location, string updateFile, string processName, IProgress<Tuple<int, long>> prog, IProgress<string> setDialogMsg, PluginInfo pluginInfo)
        {
            var updated = false;
            var errorMessage = string.Empty;
            try
            {
                IFileManager fileManager = new TxFileManager();

                // Only a root-level AppSettings.config is spared here; files from subfolders are
                // added later without this filter. UnzipArchive skips entries with that name too,
                // so the existing settings file survives an application update.
                Func<string, bool> isIgnored = (file) => file.EndsWith("AppSettings.config");

                // TxFileManager operations enlist in this ambient transaction. If an exception
                // stops Complete from being reached, disposing the scope rolls the deletes back.
                // Extraction and folder moves are not part of that rollback.
                using (TransactionScope ts = new TransactionScope())
                {
                    try
                    {
                        // Top-level files are deleted only for a full application update; for a
                        // plugin-only update the list is emptied just below.
                        var files = Directory.EnumerateFiles(location).Where(file => !isIgnored(file)).ToList();

                        if (!updateApplication)
                        { 
                            files.Clear();
                        }

                        // $AutoUpdate is excluded because DownloadUpdate writes into it and
                        // MovePluginFolders reads the new plugin folders from it later in this
                        // method.
                        var dirs = Directory.EnumerateDirectories(location)
                            .Where(dir => !dir.EndsWith(AutoUpdateTemp))
                            .ToList();

                        if (!updateApplication)
                        {
                            // For a plugin-only update, only folders whose name equals a
                            // PluginFolder entry (case-sensitive) are kept. Folders 'A' and 'B'
                            // with a single plugin 'B' leave just 'B'. With no plugins listed,
                            // nothing is deleted at all.
                            if (pluginInfo is null || !pluginInfo.ApplicationPlugins.Any())
                            { 
                                dirs.Clear();
                            }
                            else
                            {
                                dirs.RemoveAll(d => !pluginInfo.ApplicationPlugins.Any(ap => ap.PluginFolder.Equals(Path.GetFileName(d))));
                            }
                        }
                        
                        // Only files directly inside each folder are added, not those in nested
                        // folders.
                        foreach (var dir in dirs)
                        {
                            files.AddRange(Directory.EnumerateFiles(dir));
                        }

                        var deleteCount = 0;
                        var totalDeleteCount = files.Count();

                        foreach (var file in files)
                        {
                            // Transactional delete
                            fileManager.Delete(file);

                            if (prog != null)
                            {
                                // deleteCount is post-incremented, so with four files the reports
                                // are 0, 25, 50 and 75, and the 100 comes after the commit. With
                                // zero files the loop never runs, so there is no division by zero.
                                prog.Report(new Tuple<int, long>((int)(deleteCount++ / (double)totalDeleteCount * 100), 0));
                            }
                        }

                        foreach (var dir in dirs)
                        {
                            // Transactional deleteDirectory
                            fileManager.DeleteDirectory(dir);
                        }

                        // Reached only after every delete succeeded; the dialog switches to the
                        // next stage text.
                        setDialogMsg?.Report(Resources.LocalizationResource.Update_Part_2);

                        if (updateApplication)
                        {
                            // Transactional can not be done due to the Auto update temp.
                            ExtractFile(updateFile, location, prog);
                        }

                        // Runs for both kinds of update and does nothing for a null pluginInfo. A
                        // missing source folder makes Directory.Move throw, which rolls back the
                        // deletes.
                        MovePluginFolders(location, pluginInfo);

                        // The commit happens only after extraction and moves succeeded; without
                        // it, disposing the scope undoes the transactional deletes.
                        ts.Complete();
                        updated = true;

                        prog?.Report(new Tuple<int, long>(100, 0L));
                        
                    }
                    catch (Exception e)
                    {
                        setDialogMsg?.Report("An error occurred. Rolling back update...");
                        // Need to rethrow so outer try can know there was a error.
                        throw;
                    }
                }

                // Reached only after a committed scope. Any failure above jumps to the outer
                // catch, so the payload is kept then.
                if (updateApplication)
                {
                    File.Delete(updateFile);
                }
            }
            catch (Exception e)
            {
                // Every failure, including the rethrown one, ends here. It is written to the event
                // log and turned into one localized message, and the method returns false.
                EventLogSupport.Write(EventLogEntryType.Error, EventIds.None, "Error in PerformUpdate", e);

                errorMessage = Resources.LocalizationResource.Unexpected_Error_Performing_Auto_Update + Environment.NewLine + Environment.NewLine + Resources.LocalizationResource.The_application_will_not_start;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                ShowErrorMessage(errorMessage);
            }

            return updated;
        }

        // Kept out of PerformUpdate so the update itself runs where WPF cannot be loaded.
        private static void ShowErrorMessage(string errorMessage)
        {
            // The message box is shown through the dispatcher on the UI thread, so PerformUpdate
            // itself can run on a worker thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                return MessageBox.Show(errorMessage, Resources.LocalizationResource.Update_Failed, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            });
        }
      
        /// <summary>
        /// Replaces each listed plugin folder under location with its counterpart from
        /// location\$AutoUpdate. The old folder is deleted first because Directory.Move fails when
        /// the target exists.
        /// </summary>
        private static void MovePluginFolders(string location, PluginInfo pluginInfo)
        {
            if (pluginInfo is null)
            {
                return;
            }

            foreach (var plugin in pluginInfo.ApplicationPlugins)
            {
                var sourceDir = Path.Combine(location, AutoUpdateTemp, plugin.PluginFolder);
                var targetDir = Path.Combine(location, plugin.PluginFolder);

                if (Directory.Exists(targetDir))
                {
                    Directory.Delete(targetDir, true);
                }

                Directory.Move(sourceDir, targetDir);
            }
        }

        /// <summary>
        /// Picks the extractor by a case-sensitive extension check. 'App.ZIP' matches neither
        /// branch and throws ArgumentException, which PerformUpdate reports as a failed update.
        /// </summary>
        private static void ExtractFile(string filePath, string location, IProgress<Tuple<int, long>> progress)
        {
            if (filePath.EndsWith(".zip"))
            {
                UnzipArchive(filePath, location, progress);
            }
            else if (filePath.EndsWith(".msi"))
            {
                // In our case we are running this program from the "$AutoUpdate" dir
                // so we must compensate for that when extracting the MSI file.
                var locationSplit = location.Split('\\');
                // Drops the last three backslash-separated parts: 'C:\A\B\C\' splits into 'C:',
                // 'A', 'B', 'C' and '', and keeps 'C:\A'.
                location = string.Join("\\", locationSplit.Take(locationSplit.Length - 3));
                ExtractMsi(filePath, location);
            }
            else
            {
                throw new ArgumentException("Only zip files and msi packages are supported.");
            }
        }

        /// <summary>
        /// Extracts each entry under location and reports progress per entry. It refuses any entry
        /// whose resolved path leaves the target folder.
        /// </summary>
        private static void UnzipArchive(string zipFile, string location, IProgress<Tuple<int, long>> progress)
        {
            Logger.Log("zipFile=" + zipFile + ", location=" + location);

            try
            {
                var archive = ZipFile.OpenRead(zipFile);
                var totalCount = archive.Entries.Count;
                var extractCount = 0;
                // The trailing separator makes the prefix check exact; without it, 'C:\App2\x'
                // would pass a check against 'C:\App'.
                var destinationRoot = Path.GetFullPath(location);
                if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    destinationRoot += Path.DirectorySeparatorChar;
                }
                // AppSettings.config entries are skipped in any folder and in any letter case, so
                // the installed settings file is kept.
                foreach (var entry in archive.Entries.Where(e => !e.Name.EndsWith("AppSettings.config", StringComparison.InvariantCultureIgnoreCase)))
                {
                    var destinationPath = Path.GetFullPath(Path.Combine(location, entry.FullName));
                    if (!destinationPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new IOException("Zip entry '" + entry.FullName + "' is outside of the target folder.");
                    }

                    //Extract zip folder structure and update it accordingly  
                    var destinationDirectoryName = Path.GetDirectoryName(entry.FullName);
                    // Entries at the archive root give an empty directory name, which just
                    // recreates location itself.
                    if (!(destinationDirectoryName is null))
                    {
                        Directory.CreateDirectory(Path.Combine(location, destinationDirectoryName));
                    }

                    // Entries with an empty Name are folder entries, so only their directory is
                    // created. ExtractToFile is called without overwrite, so it throws if the file
                    // still exists.
                    if (!string.IsNullOrEmpty(entry.Name))
                    {
                        entry.ExtractToFile(destinationPath);
                    }
                    if (progress != null)
                    {
                        // Skipped settings entries still count in totalCount, so the loop's last
                        // report stays below 100. The final 100 is sent after the archive is
                        // closed.
                        progress.Report(new Tuple<int, long>((int)(extractCount++ / (double)totalCount * 100), 0));
                    }
                }                
                archive.Dispose();

                progress?.Report(new Tuple<int, long>(100, 0L));
            }
            catch (Exception exception)
            {
                // Wraps any failure, including the path check above, with the archive name;
                // PerformUpdate's inner catch then rolls back.
                throw new Exception("Error in UnzipArchive(" + zipFile + ")", exception);
            }
        }

        protected static void ExtractMsi(string msiFile, string location)
        {
            // msiexec /a performs an administrative install, unpacking the package's files under
            // TARGETDIR, and /qn suppresses all UI. WaitForExit blocks until msiexec finishes, and
            // a nonzero exit code becomes an exception.
            var startInfo = new ProcessStartInfo(
                      "msiexec.exe",
                      $@"/a ""{msiFile}"" /qn TARGETDIR=""{location}""");
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            var process = Process.Start(startInfo);
            process?.WaitForExit();
            if (process != null && process.ExitCode != 0)
            {
                throw new Exception("msiexec failed with exit code " + process.ExitCode + " for " + msiFile);
            }
        }

        /// <summary>
        /// Check for update and starts the AutoUpdater if necessary.
        /// </summary>
        /// <param name="remoteManifestUri">The web location where the remote manifest file is located.</param>
        /// <returns>True if an update is required and therefore the auto update has started. Otherwise false.</returns>
        public static async Task<bool> UpdateIfNecessary(Uri remoteManifestUri, string logoResourcePath = null, string iconResourcePath = null, PluginInfo pluginInfo = null, bool skipUpdateIfManifestNotFound = false)
        {
            bool error = false;
            bool needsUpdate = false;
            var errorMessage = string.Empty;
            
            // Must run before RemoveTempFolderIfNecessary and PluginsNeedsUpdate, which build
            // paths from autoUpdaterDir.
            GetAutoUpdaterInfo();

            try
            {
                // Clears a $AutoUpdate folder left by an earlier run before the new check.
                RemoveTempFolderIfNecessary();

                Tuple<bool, string, Uri> applicationUpdateStatus = null;
                try
                {
                    applicationUpdateStatus = await ApplicationNeedsUpdate(remoteManifestUri);
                }
                catch (FileNotFoundException exception)
                {
                    // When the flag is set and the inner WebException carries a 404 response, the
                    // method returns false at once: no update, no message, and the caller keeps
                    // starting. Every other cause is rethrown to the FileNotFoundException handler
                    // below.
                    if (skipUpdateIfManifestNotFound)
                    {
                        if ((exception.InnerException as WebException)?.Response is HttpWebResponse response)
                        {
                            if (response.StatusCode == HttpStatusCode.NotFound)
                            {
                                return false;
                            }
                        }
                    }
                    throw;
                }
              
                // Runs even when the application itself needs an update. It may remove up-to-date
                // plugins from pluginInfo, so the object passed on lists only plugins that need
                // updating.
                var needsPluginUpdate = PluginsNeedsUpdate(pluginInfo);

                needsUpdate = applicationUpdateStatus.Item1 || needsPluginUpdate;

                if (needsUpdate)
                {
                    // Returns true only when another updater is already running. On success the
                    // copy has already been started and the application asked to shut down.
                    error = CopyAndStartAutoUpdate(applicationUpdateStatus.Item1, applicationUpdateStatus.Item2, applicationUpdateStatus.Item3, logoResourcePath, iconResourcePath, pluginInfo);
                }
            }
            catch (AuthenticationException authenticationException)
            {
                LogErrorInUpdateIfNecessary(authenticationException);

                error = true;

                // Builds the localized message with the manifest host; showing it and shutting
                // down happen after the catch blocks.
                var message = new StringBuilder();
                message.AppendFormat(Resources.LocalizationResource.Authentication_Exception, remoteManifestUri.Host);
                message.AppendLine();
                message.AppendLine("(" + authenticationException.Message);

                message.AppendLine();
                message.AppendLine();

                message.AppendLine(Resources.LocalizationResource.The_application_will_not_start);
                message.AppendLine();
                message.AppendLine(Resources.LocalizationResource.Authentication_Exception_Suggestion);

                errorMessage = message.ToString();
            }
            catch (FileNotFoundException exception)
            {
                LogErrorInUpdateIfNecessary(exception);

                error = true;

                var message = new StringBuilder();
                // Same layout as the authentication message, but it advises connecting to the
                // network.
                message.AppendFormat(Resources.LocalizationResource.Auto_Update_Cannot_Download_Version_File, remoteManifestUri.Host);
                message.AppendLine();
                message.AppendLine();

                message.AppendLine(Resources.LocalizationResource.The_application_will_not_start);
                message.AppendLine();
                message.AppendLine(Resources.LocalizationResource.Please_connect_to_the_network_and_try_again);

                errorMessage = message.ToString();
            }
            catch (Exception e)
            {
                LogErrorInUpdateIfNecessary(e);

                error = true;
                errorMessage = Resources.LocalizationResource.Unexpected_Error_Starting_Auto_Update + Environment.NewLine + Environment.NewLine + Resources.LocalizationResource.The_application_will_not_start;
            }

            // On any error the message is shown and the application shuts down. In the 'another
            // updater running' case a message was already shown and errorMessage stays empty, so
            // only the shutdown follows.
            if (error)
            {
                if (!errorMessage.IsNullOrEmpty())
                {
                    MessageBox.Show(errorMessage, Resources.LocalizationResource.Update_Failed, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                Application.Current.Shutdown();
            }

            // True tells the caller not to continue: either an error occurred, or the update has
            // been handed to the updater copy.
            return error || needsUpdate;
        }

        private static void GetAutoUpdaterInfo()
        {
            // Uses this library's own file, so every derived path is relative to where the updater
            // assembly sits, not to the entry assembly.
            autoUpdaterAssembly = Assembly.GetAssembly(typeof(AutoUpdate));
            autoUpdaterPath = autoUpdaterAssembly.Location;
            autoUpdaterDir = Path.GetDirectoryName(autoUpdaterPath);
            autoUpdaterFile = Path.GetFileName(autoUpdaterPath);
        }

        /// <summary>
        /// Checks if there is differences in the plugins that provided in the manifest and the plugin files on the system.
        /// </summary>
        private static bool PluginsNeedsUpdate(PluginInfo pluginInfo)
        {
            // A null pluginInfo means there is nothing to check. Otherwise pluginInfo is trimmed
            // in place: a plugin is removed when its folder exists and all its listed files exist
            // with matching versions. A plugin whose folder is missing stays listed and forces an
            // update.
            if (pluginInfo is null)
            {
                return false;
            }

            // Iterates a copy because matching plugins are removed from the original list inside
            // the loop.
            var pluginList = pluginInfo.ApplicationPlugins.ToList();

            foreach (var plugin in pluginList)
            {
                // Base paths relative the AutoUpdater
                var localPluginFolder = Path.Combine(autoUpdaterDir, plugin.PluginFolder);

                if (Directory.Exists(localPluginFolder))
                {
                    var anyPluginFileMismatch = false;
                    foreach (var pluginFile in plugin.PluginFiles)
                    {
                        var localPluginFile = Path.Combine(localPluginFolder, pluginFile.FileName);

                        // Local plugin file does not exist. Update needed.
                        if (!File.Exists(localPluginFile))
                        {
                            anyPluginFileMismatch = true;
                            break;
                        }

                        // Compare version, if not equal do update.
                        var localPluginFileVersion = GetFileVersion(localPluginFile);                       
                        // A file without a FileVersion counts as matching; only a readable version
                        // that differs forces an update.
                        if (!(localPluginFileVersion == null) && !(localPluginFileVersion == pluginFile.Version))
                        {
                            anyPluginFileMismatch = true;
                            break;
                        }
                    }

                    if (!anyPluginFileMismatch)
                    {
                        // No need to update this plugin. Same version.
                        pluginInfo.ApplicationPlugins.Remove(plugin);
                    }
                }
            }

            // If there is any plugin that still needs an update it returns true.
            return pluginInfo.ApplicationPlugins.Any();
        }

        /// <summary>
        /// Returns null when the file has no FileVersion. A string that Version cannot parse
        /// throws, and UpdateIfNecessary's general handler then shows the unexpected-error message.
        /// </summary>
        private static Version GetFileVersion(string file)
        {
            var versionInfo = FileVersionInfo.GetVersionInfo(file);
            if (versionInfo.FileVersion != null)
            {
                return new Version(versionInfo.FileVersion);
            }
            return null;
        }

        /// <summary>
        /// Copy the AutoUpdater into a temp folder and start the autoupdate with the path to the application is updated.
        /// </summary>
        /// <param name="remoteFile">MSI or ZIP</param>
        /// <param name="logoResourcePath">Path to logo file.</param>
        /// <param name="iconResourcePath">Path to icon file.</param>
        /// <param name="pluginInfo">Plugin information if any.</param>
        /// <returns>True if any error occurs otherwise false.</returns>        
        private static bool CopyAndStartAutoUpdate(bool updateApplication, string remoteFile, Uri remotePath, string logoResourcePath, string iconResourcePath, PluginInfo pluginInfo)
        {
            // Check if AutoUpdater is running. If so, give notice and do not perform update.

            if (Process.GetProcessesByName(autoUpdaterAssembly.GetName().Name).Any())
            {
                // Any running process with the updater assembly's name blocks the update.
                // Returning true makes UpdateIfNecessary shut the application down without a
                // second message.
                MessageBox.Show(Resources.LocalizationResource.Another_AutoUpdater_Is_Running, Resources.LocalizationResource.Update_Failed, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return true;
            }

            // The side files go beside the copy because App.OnStartup reads Icon.ico, Logo.png,
            // PluginInfo.xml and Title.txt from its own base directory.
            var autoUpdaterCopy = CopyAutoUpdater();
            var autoUpdaterCopyDir = Path.GetDirectoryName(autoUpdaterCopy);

            SaveTitleFile(autoUpdaterCopyDir);
            SaveResourceIfPossible(iconResourcePath, autoUpdaterCopyDir, "Icon.ico");
            SaveResourceIfPossible(logoResourcePath, autoUpdaterCopyDir, "Logo.png");
            SavePluginInfo(pluginInfo, autoUpdaterCopyDir);

            // Start Auto updater in temp folder with the path to the folder.
            // It needs to run in the temp folder so the original AutoUpdater file can be copied to the application folder.
            Process.Start(autoUpdaterCopy, GetAutoUpdaterCommandLine(updateApplication, remoteFile, remotePath, AppDomain.CurrentDomain.BaseDirectory, Assembly.GetEntryAssembly().Location, Process.GetCurrentProcess().ProcessName));

            // Shutdown goes through the dispatcher so it runs on the UI thread, even when this
            // code is reached from a continuation on another thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                Application.Current.Shutdown();
            });

            // False means no error; the started updater copy is the outcome.
            return false;
        }

        /// <summary>
        /// Copies the AutoUpdater into [autoUpdaterDir]\$AutoUpdate\ with the assemblies beside it that it references, so the copy can run there.
        /// </summary>
        /// <returns>The path of the copy.</returns>
        internal static string CopyAutoUpdater()
        {
            // Refreshed here because this internal method can be called without UpdateIfNecessary
            // having run first.
            GetAutoUpdaterInfo();

            // Create temp folder: [autoUpdaterDir]\$AutoUpdate\
            var autoUpdaterCopyDir = Path.Combine(autoUpdaterDir, AutoUpdateTemp);
            Directory.CreateDirectory(autoUpdaterCopyDir);

            // Copy $AutoUpdater to temp folder.
            var autoUpdaterCopy = Path.Combine(autoUpdaterCopyDir, autoUpdaterFile);
            File.Copy(autoUpdaterPath, autoUpdaterCopy, true); // AssemblyVersion should be same
            // Copies only direct references found as '<name>.dll' beside the updater. Any
            // reference not in that folder is skipped by the existence check.
            foreach (var reference in autoUpdaterAssembly.GetReferencedAssemblies())
            {
                var referenceFile = Path.Combine(autoUpdaterDir, reference.Name + ".dll");
                if (File.Exists(referenceFile))
                {
                    File.Copy(referenceFile, Path.Combine(autoUpdaterCopyDir, reference.Name + ".dll"), true);
                }
            }

            return autoUpdaterCopy;
        }

        /// <summary>
        /// The command line of the AutoUpdater copy: each "-key value" is quoted as one argument, as <see cref="InputArguments"/> reads it.
        /// </summary>
        internal static string GetAutoUpdaterCommandLine(bool updateApplication, string remoteFile, Uri remotePath, string location, string startApplication, string processName)
        {
            // The leading word has no '-', so InputArguments skips it; the copy reads '-operation
            // True' or '-operation False' instead. Example result: update "-operation True"
            // "-remoteFile App.zip" ... "-location C:\App\\" "-startApplication C:\App\App.exe"
            // "-processName App".
            var operation = updateApplication ? "update" : "updatePlugins";
            // A quote inside the value would end the quoted argument early, so quotes are dropped
            // here; GetValue strips quotes on the other side anyway.
            var safeRemoteFile = remoteFile?.Replace("\"", string.Empty);

            // Under Windows argument splitting, the extra backslash before the closing quote of
            // -location keeps a trailing backslash from escaping that quote. The quoted text
            // -location C:\App\\ arrives as -location C:\App\.
            return $"{operation} \"-operation {updateApplication}\" \"-remoteFile {safeRemoteFile}\" \"-remotePath {remotePath}\" " +
                   "\"-location " + location + "\\\" \"-startApplication " + startApplication +
                   "\" \"-processName " + processName + "\"";
        }

        /// <summary>
        /// A null or empty plugin list deletes any leftover PluginInfo.xml, so App.OnStartup falls
        /// back to an empty PluginInfo. File.Delete does not throw when the file is absent.
        /// </summary>
        private static void SavePluginInfo(PluginInfo pluginInfo, string autoUpdaterCopyDir)
        {          
            var pluginInfoFile = Path.Combine(autoUpdaterCopyDir, "PluginInfo.xml");
            if (pluginInfo is null || !pluginInfo.ApplicationPlugins.Any())
            {
                File.Delete(pluginInfoFile);
                return;
            }
            var xmls = new XmlSerializer(typeof(PluginInfo));
            using (var sw = new StreamWriter(pluginInfoFile))
            {
                xmls.Serialize(sw, pluginInfo);
                sw.Flush();
            }
        }

        private static void SaveTitleFile(string autoUpdaterCopyDir)
        {
            // Reads the title from the entry assembly, the application being updated. Without a
            // title attribute no Title.txt is written, and the copy shows the localized default
            // title.
            var titleAttribute = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false).SingleOrDefault() as AssemblyTitleAttribute;
            Logger.Log("assemblyTitle=" + titleAttribute?.Title);
            if (titleAttribute != null)
            {
                File.WriteAllText(Path.Combine(autoUpdaterCopyDir, "Title.txt"), titleAttribute.Title, Encoding.Default);
            }
        }

        /// <summary>
        /// Check to see if an update is needed by comparing the local version withe the remote (manifest) version.
        /// </summary>
        /// <param name="remoteManifestUri">The URL to the manifest file.</param>
        /// <returns>True if an update is required otherwise false.</returns>
        public static async Task<Tuple<bool, string, Uri>> ApplicationNeedsUpdate(Uri remoteManifestUri)
        {
            Logger.Log($"remoteManifestUri={remoteManifestUri}");

            // The locally installed version.
            var localVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion);

            // Get the remote version from the manifest file.
            var content = await remoteDownloader.GetFile(remoteManifestUri);
            var remote = XmlParser.Parse(DeserializeByteArrayToXmlDocument(content));
            // '.' resolves to the manifest's folder: a manifest at /updates/manifest.xml gives
            // /updates/, which DownloadUpdate later uses as the base for the payload.
            var remotePath = new Uri(remoteManifestUri, ".");

            var result = Encoding.UTF8.GetString(content);
            Logger.Log("result=" + result);

            Logger.Log($"localVersion={localVersion}, remote.Version={remote.Version}");
            if (!AreVersionsEqual(localVersion, remote.Version) && remote.Version != new Version(0,0,0,0))
            {
                return new Tuple<bool, string, Uri>(true, remote.Payload, remotePath);
            }
            return new Tuple<bool, string, Uri>(false, null, remotePath);
        }

        private static bool AreVersionsEqual(Version local, Version remote)
        {
            return local == remote;
        }

        internal static async Task<string> DownloadUpdate(string remoteFile, Uri remotePath, IProgress<Tuple<int, long>> prog)
        {
            // Appends remoteFile to the base path on the same host: base /updates/ and 'App.zip'
            // give /updates/App.zip. prog receives the download progress.
            var content = await remoteDownloader.GetFile(new Uri(remotePath, remotePath.PathAndQuery + remoteFile), prog);
            Logger.Log("AppDomain.CurrentDomain.BaseDirectory=" + AppDomain.CurrentDomain.BaseDirectory);

            // When already running inside $AutoUpdate, the base directory is used as is; otherwise
            // the payload goes into a $AutoUpdate subfolder. remoteFile may contain subfolders,
            // hence the directory creation below.
            var tempPath = AppDomain.CurrentDomain.BaseDirectory.EndsWith($@"\{AutoUpdateTemp}\") ? AppDomain.CurrentDomain.BaseDirectory : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AutoUpdateTemp);
            var payloadFullPath = Path.Combine(tempPath, remoteFile);

            Logger.Log("payloadFullPath=" + payloadFullPath);

            var dir = Path.GetDirectoryName(payloadFullPath);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // An existing file with the same name is replaced.
            if (File.Exists(payloadFullPath))
            {
                File.Delete(payloadFullPath);
            }
            File.WriteAllBytes(payloadFullPath, content);
            return payloadFullPath;
        }

        /// <summary>
        /// Replaces the shared downloader for all later calls in this process.
        /// </summary>
        internal static void SetRemoteDownloader(IDownloader downloader)
        {
            remoteDownloader = downloader;
        }

        private static XmlDocument DeserializeByteArrayToXmlDocument(byte[] bytes)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities that the manifest references are not
            // fetched.
            doc.XmlResolver = null;
            using (var mem = new MemoryStream(bytes))
            {
                doc.Load(mem);
            }

            return doc;
        }

        /// <summary>
        /// Copies an application resource, given as a relative pack URI, byte by byte into the
        /// updater folder under fileName. A null or empty path, a null stream or any exception
        /// leaves no file, and the copy keeps its default icon or logo.
        /// </summary>
        private static void SaveResourceIfPossible(string iconResourcePath, string autoUpdaterCopyDir, string fileName)
        {
            if (string.IsNullOrEmpty(iconResourcePath))
            {
                return;
            }

            try
            {
                StreamResourceInfo logo = Application.GetResourceStream(new Uri(iconResourcePath, UriKind.Relative));
                if (logo is null)
                {
                    return;
                }

                using (logo.Stream)
                {
                    using (FileStream file = new FileStream(Path.Combine(autoUpdaterCopyDir, fileName), FileMode.Create))
                    {
                        //Streaming
                        int data;
                        while ((data = logo.Stream.ReadByte()) != -1)
                        {
                            file.WriteByte((byte)data);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // If no logo or icon we use default
            }
        }

        /// <summary>
        /// Failures are swallowed, so a folder that cannot be deleted stays in place and the update
        /// check still proceeds; CopyAutoUpdater later overwrites files in it.
        /// </summary>
        private static void RemoveTempFolderIfNecessary()
        {
            // Check if there is an old AutoUpdater folder and remove it
            try
            {
                var directory = Path.Combine(autoUpdaterDir, AutoUpdateTemp);
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// All three catch blocks of UpdateIfNecessary use it, so their event log entries carry the
        /// same text.
        /// </summary>
        private static void LogErrorInUpdateIfNecessary(Exception ex)
        {
            EventLogSupport.Write(EventLogEntryType.Error, EventIds.None, "Error in UpdateIfNecessary", ex);
        }
    }
}
