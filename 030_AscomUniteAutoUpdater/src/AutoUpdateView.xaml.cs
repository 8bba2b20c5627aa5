/*
 * Runs one update pass in a progress window. The update package is downloaded when an update
 * operation is requested, along with every plugin file. Once every process with the application's
 * name has exited, the files are applied off the UI thread and the application is restarted on
 * success.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.AutoUpdater.Models;
using Ascom.Unite.AutoUpdater.Resources;
using Ascom.Unite.UtilityLibrary;

namespace Ascom.Unite.AutoUpdater
{
    /// <summary>
    /// The progress window of the AutoUpdater: downloads the update and the plugins, applies them and restarts the application.
    /// </summary>
    public partial class AutoUpdateView : Window
    {
        public AutoUpdateView()
        {
            InitializeComponent();
        }

        public async void Run(AutoUpdaterArguments args, PluginInfo pluginInfo)
        {
            // Both reporters are created on the UI thread, so Progress<T> posts their callbacks
            // back to it. The bar shows only the percentage; the byte count is dropped.
            var progress = new Progress<Tuple<int, long>>(p => Progress.Value = p.Item1);
            var dialogMessage = new Progress<string>(message => Message.Text = message);
            Message.Text = LocalizationResource.Update_Part_1;

            // Stays null when no update operation is requested, and is handed to PerformUpdate as
            // it is.
            string updateFile = null;
            try
            {
                // Parsed inside the try, so a malformed remote path is handled like a failed
                // download: logged, reported, and the window closed.
                var remotePath = new Uri(args.RemotePath);
                if (args.OperationUpdate)
                {
                    updateFile = await AutoUpdate.DownloadUpdate(args.RemoteFile, remotePath, progress);
                }

                // The plugin files are put in [location]\$AutoUpdate\[PluginFolder] where PerformUpdate moves them from.
                foreach (var plugin in pluginInfo.ApplicationPlugins)
                {
                    foreach (var pluginFile in plugin.PluginFiles)
                    {
                        // Each file is fetched by folder and file name joined with a slash, for
                        // example "Reports" and "a.dll" give "Reports/a.dll". The returned value
                        // is not used.
                        await AutoUpdate.DownloadUpdate(plugin.PluginFolder + "/" + pluginFile.FileName, remotePath, progress);
                    }
                }
            }
            catch (Exception e)
            {
                EventLogSupport.Write(EventLogEntryType.Error, EventIds.None, "Error downloading the update", e);
                MessageBox.Show(LocalizationResource.Unexpected_Error_Performing_Auto_Update + Environment.NewLine + Environment.NewLine + LocalizationResource.The_application_will_not_start,
                    LocalizationResource.Update_Failed, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                Close();
                return;
            }

            // Waiting for the exits and applying the files happen on a worker thread, so the
            // window stays responsive.
            var updated = await Task.Run(() =>
            {
                // The application shuts down after starting the AutoUpdater; its files can only be replaced once it has exited.
                foreach (var process in Process.GetProcessesByName(args.ProcessName))
                {
                    process.WaitForExit();
                }
                return AutoUpdate.PerformUpdate(args.OperationUpdate, args.Location, updateFile, args.ProcessName, progress, dialogMessage, pluginInfo);
            });

            // The application is restarted only when PerformUpdate reports success; the window
            // closes in both cases.
            if (updated)
            {
                Process.Start(args.StartApplication);
            }
            Close();
        }
    }
}
