/*
 * Starts the updater's window. It first logs the running assembly's version and each raw argument,
 * then parses the arguments into AutoUpdaterArguments. Next it dresses the window from side files
 * in its base directory: Icon.ico, Logo.png, PluginInfo.xml and Title.txt, which AutoUpdate writes
 * beside the copied updater before launching it. Each side file is optional: without it the window
 * keeps its default icon or logo, uses an empty PluginInfo, or shows the localized title. The
 * view's Run is called only once the arguments and plugin info are ready, and the window is shown
 * after that.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Ascom.Unite.AutoUpdater.Models;
using static Ascom.Unite.AutoUpdater.Logger;

namespace Ascom.Unite.AutoUpdater
{
    public partial class App :Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Log path must already exist so the log can be written there
            doLog = Directory.Exists(LogPath);

            // The version lookup runs only when logging is on, since its only use is the log line.
            if (doLog)
            {
                var assembly = System.Reflection.Assembly.GetExecutingAssembly();
                var attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyInformationalVersionAttribute), false);
                if (attributes.Length > 0)
                {
                    var informationalVersion = attributes[0] as System.Reflection.AssemblyInformationalVersionAttribute;
                    if (informationalVersion != null)
                    {
                        Log(assembly.Location + " : " + informationalVersion.InformationalVersion);
                    }
                }
            }

            foreach (string arg in e.Args)
            {
                Log("arg={0}", arg);
            }
            // Arguments that do not start with '-' are ignored by the parser, such as the leading
            // update/updatePlugins word. Missing keys read below as empty strings or false.
            var args = new AutoUpdaterArguments(e.Args);
            Log($"args.Location='{args.Location}'");
            Log($"args.OperationUpdate='{args.OperationUpdate}'");
            Log($"args.ProcessName='{args.ProcessName}'");
            Log($"args.RemotePath='{args.RemotePath}'");
            Log($"args.RemoteFile='{args.RemoteFile}'");
            Log($"args.StartApplication='{args.StartApplication}'");

            // Indicate the Icon from the executing application
            var autoUpdateView = MainWindow as AutoUpdateView;
            // If no main window exists yet, an AutoUpdateView is created and made the main window.
            // A main window of any other type is replaced too, because the 'as' cast yields null.
            if (autoUpdateView is null)
            {
                MainWindow = autoUpdateView = new AutoUpdateView();
            }

            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Icon.ico"))
            {
                Log("Loading Icon.ico from " + AppDomain.CurrentDomain.BaseDirectory);
                MainWindow.Icon = BitmapFrame.Create(new Uri(AppDomain.CurrentDomain.BaseDirectory + "Icon.ico", UriKind.Absolute));
            }

            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Logo.png"))
            {
                Log("Loading Logo.png from " + AppDomain.CurrentDomain.BaseDirectory);
                var logo = new BitmapImage();
                logo.BeginInit();
                logo.UriSource = new Uri(AppDomain.CurrentDomain.BaseDirectory + "Logo.png", UriKind.Absolute);
                // OnLoad decodes the whole image during EndInit, so the file is not kept open
                // afterwards.
                logo.CacheOption = BitmapCacheOption.OnLoad;
                logo.EndInit();
                autoUpdateView.Logo.Source = logo;
            }

            // Starts as a new PluginInfo, so Run gets a non-null object even when the XML file is
            // absent.
            var pi = new PluginInfo();
            var pluginInfoFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PluginInfo.xml");
            if (File.Exists(pluginInfoFile))
            {
                Log("Loading PluginInfo from " + pluginInfoFile);
                var xmls = new XmlSerializer(typeof(PluginInfo));
                using (var sr = new StreamReader(pluginInfoFile))
                {
                    pi = (PluginInfo)xmls.Deserialize(sr);
                }
            }

            var appTitle = string.Empty;
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Title.txt"))
            {
                appTitle = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "Title.txt");
            }

            // A missing or whitespace-only Title.txt falls back to the localized title. Otherwise
            // the trimmed text sets both the window caption and the header text.
            autoUpdateView.Title = autoUpdateView.ApplicationName.Text = !string.IsNullOrWhiteSpace(appTitle)
                ? appTitle.Trim()
                : Ascom.Unite.AutoUpdater.Resources.LocalizationResource.Title;

            autoUpdateView.Run(args, pi);
            MainWindow.Show();
        }
    }
}
