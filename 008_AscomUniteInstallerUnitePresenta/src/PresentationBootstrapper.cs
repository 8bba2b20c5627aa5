using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Linq;
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using Ascom.Unite.Installer.Unite.Presentation.Client.Views;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

[assembly: BootstrapperApplication(typeof(Ascom.Unite.Installer.Unite.Presentation.Client.PresentationBootstrapper))]

namespace Ascom.Unite.Installer.Unite.Presentation.Client
{
	/// <summary>
	/// This is the bootstrapper for the Unite Clients.
    /// It is built on the WiX bootstrapper series of events specified in
    /// <see cref="BootstrapperApplication"/>.
	/// </summary>
	public class PresentationBootstrapper : BootstrapperApplication
	{
        private const string ServerSettingsFile = "Unite.Serversettings.xml";
        private const string AwareInstallerSettingsFile = "ClientInstallerSettings.xml";
        private const string AscomSwedenProgramDataRootFolder = "Ascom Sweden";
        private const string AscomProgramDataRootFolder = "Ascom";
        private const string AscomUniteViewProgramDataRootFolder = "Ascom Unite View";
        private const string UniteViewInstallFolder = "Unite View";
        private const string AscomUniteAwareProgramDataRootFolder = "Ascom Unite Aware";
        private const string ViewInstallerSettingsFile = "InstallerSettings.xml";

        private static System.Windows.Window window;
        private static WizardViewModel viewModel;

		/// <summary>
		/// Gets a value indicating whether <see cref="PresentationBootstrapper"/> has administrator rights.
		/// </summary>
		public bool HasAdministratorRights { get; protected set; }

		/// <summary>
		/// Gets path to the old InstallerSettings.xml.
		/// </summary>
		private static string PathToOldViewSettingsFile
		{
			get
			{
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AscomSwedenProgramDataRootFolder, AscomUniteViewProgramDataRootFolder, ViewInstallerSettingsFile);
			}
		}

		/// <summary>
		/// Gets path to InstallerSettings.xml.
		/// </summary>
		private static string PathToViewSettingsFile
		{
			get
			{
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AscomProgramDataRootFolder, AscomUniteViewProgramDataRootFolder, ViewInstallerSettingsFile);
			}
		}

		/// <summary>
		/// Gets the path to ClientInstallerSettings.xml.
		/// </summary>
		private static string PathToAwareSettingsFile
		{
			get
			{
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AscomProgramDataRootFolder, AscomUniteAwareProgramDataRootFolder, AwareInstallerSettingsFile);
			}
		}

        /// <summary>
        /// Values of these bundle variables are written to the log as asterisks when set through
        /// SetEngineStringVariable.
        /// </summary>
        private readonly List<string> hiddenVariables = new List<string>() { "BURN_INSTALLLOCATION", "BURN_SERVER_HOST", "BURN_SERVER_PORT", "BURN_ENABLE_MULTIPLESERVERS", "BURN_ALARMAGENT_CLIENTID", "BURN_ALARMAGENT_PORT", "BURN_ACTIVATE_ALARM_AGENT", "BURN_ACTIVATE_EVENT_VIEW", "BURN_ACTIVATE_ASSIGN", "BURN_ACTIVATE_UNITEAM" };

        public void Log(LogLevel level, string message)
        {
           this.Engine.Log( level, message); 
        }

        protected override void Run()
        {
            // WixBundleVersion is also parsed as a System.Version further down, so it must stay in
            // dotted numeric form.
            Log(LogLevel.Verbose, $"Bootstrapper version {this.Engine.StringVariables["WixBundleVersion"]}");     

			string[] args = this.Command.GetCommandLineArgs();
			var model = new Model(this);

			// Settings files are applied before the command-line loop below, so a command-line
			// value for the same variable overwrites the file value.
			this.CheckForAndHandleSettingsFiles(model);

            // FixAutoUpdate mode needs at least three arguments after the keyword, and it returns
            // before the check for earlier installations and before any command-line variable is
            // applied.
            if (args.Length >= 4 && args[0] == "FixAutoUpdate")
            {
                Log(LogLevel.Standard, "Running FixAutoUpdate mode");
                var fixAutoUpdateModel = new FixAutoUpdate(args[1], args[2], args[3], this);
                var result = fixAutoUpdateModel.ExtractMsisAndTheirContent();
                this.Engine.Quit(result);
                return;
            }
		   
			// This may start an external uninstaller and wait for it, so it runs before any window
			// exists.
			if (this.IsPreviousInstallationInTheWay( model, out var exitCode))
		    {
			    // Exit should not be -1 unless something bad happened and decided by calling function.
			    // The same applies to calls from quiet or passive mode.
			    this.Engine.Quit(exitCode);
                return;
			}

			foreach ( string commandLineArgument in args)
			{
				if ( BurnCommandLine.TryGetVariable( commandLineArgument, out string variable, out string value ) )
				{
					this.SetEngineStringVariable(model, variable, value);
				}
				else
				{
                    Log( LogLevel.Verbose, $"Command line argument '{commandLineArgument}' is in wrong format and is therefore ignored.");
				}
			}

			try
			{
                // Is this user ( process ) an administrator ?
                string userName = "Unknown user";
				WindowsIdentity identity = WindowsIdentity.GetCurrent();
				if (identity != null)
				{
					var principal = new WindowsPrincipal(identity);
					this.HasAdministratorRights = principal.IsInRole(WindowsBuiltInRole.Administrator);
					userName = $"{principal.Identity.Name} ({(principal.Identity.IsAuthenticated ? "authenticated" : "not authenticated")} using {principal.Identity.AuthenticationType}, {(this.HasAdministratorRights ? "with administrator rights" : "without administrator rights")})";
				}
			    Log( LogLevel.Verbose, $"Running the bootstrapper as {userName}");

			    // Don't change order of statements below.
				viewModel = new WizardViewModel(model, Dispatcher.CurrentDispatcher);
				viewModel.Refresh();

				// check cmdlinedisplay, based on that create the frame and such
				if (model.Command.Display == Display.Full || model.Command.Display == Display.Passive)
				{
                    Log( LogLevel.Verbose, "Creating the user interface.");
					var wizardView = new Views.WizardView { DataContext = viewModel };
					window = new Window
					{
						Height = 580,
						Width = 730,
						MinHeight = 530,
						MinWidth = 730,
						Content = wizardView,
						Title = "Ascom Unite Platform Clients"
					};

					model.View = window;
					// The HwndSource exists only once the window is loaded, so the message hook is
					// added in Loaded.
					window.Loaded += (sender, e) => {
						var source = (HwndSource)PresentationSource.FromDependencyObject(window);
						source.AddHook(WindowProc);
					};

					// Closing the window ends Dispatcher.Run below, and the exit code is then
					// taken from model.Result.
					window.Closed += (sender, e) => Dispatcher.CurrentDispatcher.InvokeShutdown();

					// Hook up window into the Windows Installer MSI/WiX framework
                    viewModel.View = window;

					window.Show();
				}

				// Old View 2.x clients are offered for removal, with the main window as the owner of the dialog.
				this.CheckIfOldViewClientsAreInstalled(model);

				// This blocks until the dispatcher is shut down, either by the window closing or
				// by other code calling for shutdown.
				Dispatcher.Run();
				this.Engine.Quit(model.Result);
                Log( LogLevel.Verbose, "Exiting the bootstrapper run.");
			}
			catch (Exception caught)
			{
				string message = $"An error occurred during installation:{Environment.NewLine}{caught}";
                Log( LogLevel.Error, message);

				// Normally errors are logged and let go through to the framework but 
				// in this case the framework can't produce any good messages and
				// we need to be really clear on what went wrong.
				MessageBox.Show(message, "Ascom Unite Installer", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
				// Any exception in the UI phase ends the run with exit code -1.
				this.Engine.Quit(-1);
			}
		}

		/// <summary>
		/// Check for presense of older installations.
		/// Prompt to uninstall old versions.
		/// Runs the old msi's with proper installation mode.
		/// </summary>
		private bool IsPreviousInstallationInTheWay( Model model, out int exitCode )
		{
			// Zero unless a prompt is refused or the uninstall fails; those paths set -1.
			exitCode = 0;

            // Check for an existing version < 4.16.0 and check if the user wants them out of the way.
            // Also check if the same version is already installed.
			const string line = "==================================";
            Log( LogLevel.Verbose, line );
            Log( LogLevel.Verbose, "IsPreviousInstallationInTheWay");
            Log( LogLevel.Verbose, $"model.Command.Display={model.Command.Display}");
            Log( LogLevel.Verbose, $"model.Command.Action={model.Command.Action}");
		    if (model.Command.Action == LaunchAction.Uninstall)
		    {
                // No need to check when uninstalling this version.
		        return false;
		    }

		    string key = "Ascom Unite Clients Installer";
		    // "passive" is true for both Full and Passive display; only a silent run leaves it
		    // false.
		    bool passive = model.Command.Display == Display.Full || model.Command.Display == Display.Passive;
			if (AreUniteClients_4_16_OrLaterInstalled( passive, key, out string uninstallString, out var existingVersion, out var installerVersion))
			{
                // Note that exitCode is supposed to be zero unless something really bad happens
				if (!passive && existingVersion == installerVersion)
				{
					var error = string.Format("The same version of '{0}' ({1}) is already installed. Abort.", key, existingVersion);
                    Log( LogLevel.Verbose, line );
				    Log( LogLevel.Verbose, error );
				    Log( LogLevel.Verbose, line );
					this.Engine.Quit(exitCode);
					return true;
				}

				// An existing version has been found and has to be uninstalled
				string info = string.Format("An existing version of '{0}' ({1}) has been found and it must be uninstalled before this one can be installed.", key, existingVersion);
                Log( LogLevel.Verbose, line );
                Log( LogLevel.Verbose, info );
				if (passive)
				{
					// Ask user
                    var text = "\r\n\r\nDo you want to uninstall the existing version now?";
					if (MessageBox.Show(info + text, "An existing version has been found", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.No)
					{
					    Log( LogLevel.Standard, "error " + $"Existing version {existingVersion} found. User did not want to uninstall it.");
                        exitCode = -1;
                        return true;
					}
				}

				// Start uninstallation
				string uninstaller = uninstallString.Substring(1, uninstallString.LastIndexOf('\"') - 1);
				// Passive gives " /passive", Full gives no switch, and every other mode gives "
				// /quiet".
				string displayOption = model.Command.Display == Display.Passive ? " /passive" : model.Command.Display == Display.Full ? string.Empty : " /quiet";
				string arguments = "/uninstall" + displayOption;
            Log( LogLevel.Standard, "Calling " + uninstaller + " " + arguments);
				// The runas verb asks for elevation, and WaitForExit blocks until the old
				// uninstaller has finished.
				Process child = new Process { StartInfo = { FileName = uninstaller, Arguments = arguments, Verb = "runas" } };
				try
				{
					child.Start();
				}
				catch (System.ComponentModel.Win32Exception startError)
				{
					Log( LogLevel.Error, "error The existing version could not be uninstalled: " + startError.Message);
					exitCode = -1;
					return true;
				}
				child.WaitForExit();

				// Check uninstallation has been successful
                if (AreUniteClients_4_16_OrLaterInstalled(passive, key, out _, out _, out _))
				{
					// This case should not normally occur since the uninstallation fails or succeed but exit.
                    Log( LogLevel.Error, "error The uninstallation was unsuccessful or incomplete. This installer will close.");

					if (passive)
					{
						MessageBox.Show("The uninstallation was unsuccessful or incomplete. This installer will close.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
					}

                    exitCode = -1;
                    return true;
				}
			}
			else
			{
				// Only needed for informational logging
				if (existingVersion == null)
				{
                    Log( LogLevel.Verbose, "No existing '" + key + "' was found.");
				}
				else
				{
                    Log( LogLevel.Verbose, $"Existing '{key}' was found but the version was {existingVersion} which does not need to be uninstalled.");
				}
			}

            Log( LogLevel.Verbose, line );
			return false;
		}

		/// <summary>
        /// Checks if Unite Clients from version 4.16.0 and upwards are installed.
		/// </summary>
		/// <param name="guiMode"></param>
		/// <param name="displayName"></param>
		/// <param name="uninstallString"></param>
		/// <param name="existingVersion">Version found.</param>
		/// <param name="installerVersion">Version of this installer that is going to be installed.</param>
		/// <returns>True if an existing version in the way has been found.</returns>
		private bool AreUniteClients_4_16_OrLaterInstalled( bool guiMode, string displayName, out string uninstallString, out Version existingVersion, out Version installerVersion )
		{
			// Outputs are null when no matching entry exists, which the caller uses to log "not
			// found".
			existingVersion = installerVersion = null;
			uninstallString = null;

			string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(uninstallKey))
			{
				// The first matching DisplayName decides the result; later entries are not looked
				// at.
				foreach (string skName in rk.GetSubKeyNames())
				{
					using (RegistryKey sk = rk.OpenSubKey(skName))
					{
						// uninstallString keeps the value of the last subkey read, so it is
						// meaningful only when true is returned.
						uninstallString = sk?.GetValue("UninstallString")?.ToString();
						if ( uninstallString != null)
						{
							if (sk.GetValue("DisplayName")?.ToString() == displayName)
							{
								installerVersion = new Version(this.Engine.StringVariables["WixBundleVersion"]);
								// A matching entry must carry a parsable BundleVersion, or new
								// Version throws.
								string version = sk.GetValue("BundleVersion").ToString();
								existingVersion = new Version(version);
								if (installerVersion == existingVersion && !guiMode)
								{
									// Silent and same version has been found
									return true;
								}

								// Version("4.16") has no build part, so an existing 4.16.0
								// compares greater than it, while 4.16 exactly does not.
								if (existingVersion > new Version("4.16"))
								{
									if (installerVersion == existingVersion & guiMode)
									{
										// Same version has been found and we are running in GUI mode => do nothing, just exit
									    return false;
									}
									else
									{
										// Existing version has been found in the way for this installation
									    return true;
									}
								}
							}
						}
					}
				}
			}

		    return false;
		}

		private void CheckIfOldViewClientsAreInstalled(Model model)
		{
			try
			{
				List<Info> infoList = new List<Info>();

				string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(uninstallKey))
				{

					foreach (string skName in rk.GetSubKeyNames())
					{
						using (RegistryKey sk = rk.OpenSubKey(skName))
						{
							if (sk?.GetValue("UninstallString") != null && sk.GetValue("DisplayVersion") != null && sk.GetValue("DisplayName") != null && sk.GetValue("DisplayName").ToString() == "Ascom Unite View Client")
							{
								infoList.Add(new Info
								{
									Name = sk.GetValue("DisplayName").ToString(),
									Uninstall = sk.GetValue("UninstallString").ToString(),
									Version = sk.GetValue("DisplayVersion").ToString(),
								});
							}
						}
					}
				}

                // Only View client versions that start with "2" are offered for removal.
                foreach (var info in infoList.Where(x => x.Version.StartsWith("2")))
				{
					var dlg = new UninstallView(info);

					if (model.Command.Display == Display.Full || model.Command.Display == Display.Passive)
					{
						dlg.Owner = window;
						dlg.Title = window.Title;
						dlg.ShowDialog();
						if (dlg.DialogResult != null)
						{
							if (dlg.DialogResult.Value)
							{
								continue;
							}
						}

						// Closing the dialog or choosing Cancel calls Quit(-1), but the loop
						// carries on with the next entry.
						this.Engine.Quit(-1);
					}
					else
					{
						dlg.DoUninstall();
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void SetEngineStringVariable(Model model, string variable, string value)
		{
			// Names that are not declared as bundle variables are ignored, so a misspelled
			// argument changes nothing.
			if (this.Engine.StringVariables.Contains(variable))
			{
                Log( LogLevel.Verbose, $"Found '{variable}' with Value'{(!this.hiddenVariables.Contains(variable) ? value : "**********")}'");
				string text = "Setting bootstrapper bundle variable " + variable + " to '" + (!this.hiddenVariables.Contains(variable) ? value : "**********") + "' from command line argument.";
                Log( LogLevel.Verbose, text );

				// Always set variables from command line (unless invalid)
				this.Engine.StringVariables[variable] = value;
				// The variable name is recorded on the model as set on the command line, even when
				// it came from a settings file.
				model.ParametersSetOnCommandLine.Add(variable);
			}
			else
			{
				// Unlike the branch above, this message logs the value without masking.
				string text = "Bootstrapper bundle variable " + variable + " (with value '" + value + "') is not defined and is therefore ignored.";
                Log( LogLevel.Verbose, text );
			}
		}

		// Check existence of Unite.Serversettings.xml in the directory the bundle was started from
		// if it exists, use it's content
		private void CheckForAndHandleSettingsFiles(Model model)
		{
			// WixBundleOriginalSource is the path the bundle was started from, so the server
			// settings file is looked for next to the executable.
			var serverSettingsDir = Path.GetDirectoryName(this.Engine.StringVariables["WixBundleOriginalSource"]);
			string serverSettingsPath = serverSettingsDir != null ? Path.Combine(serverSettingsDir, ServerSettingsFile) : string.Empty;
			bool serverSettingsExists = serverSettingsDir != null && File.Exists(serverSettingsPath);
			var viewSettingsPathExists = File.Exists(PathToViewSettingsFile);
			var oldViewSettingsPathExists = File.Exists(PathToOldViewSettingsFile);
			var awareSettingsPathExists = File.Exists(PathToAwareSettingsFile);

			try
			{
				if (serverSettingsExists)
				{
                    Log( LogLevel.Standard, "Loading settings from server settings file.");

					Log( LogLevel.Standard, "Reading settings from " + serverSettingsPath);

					XElement settings = XElement.Load(serverSettingsPath);
					// The root name check ignores case, but the child element names below are
					// matched with case.
					if (!settings.Name.LocalName.Equals("serversettings", StringComparison.InvariantCultureIgnoreCase))
					{
						this.BadServerSettingsFile();
						return;
					}

					foreach (XElement element in settings.Elements())
					{
						// NOTE: case sensitive
						switch (element.Name.LocalName)
						{
							// Settings file has lower priority than command line
							case "ServerHost":
								this.SetEngineStringVariable(model, "BURN_SERVER_HOST", element.Value);
								break;
							case "ServerPort":
								this.SetEngineStringVariable(model, "BURN_SERVER_PORT", element.Value);
								break;
							default:
								Log( LogLevel.Verbose, "Unexpected element " + element.Name.LocalName + " in Unite.Serversettings.xml");
								break;
						}
					}
				}
				else
				{
					//else try and fetch settings from the Aware installer settings.
					if (awareSettingsPathExists)
					{
						Log( LogLevel.Standard, "Server settings file does not exist, loading server settings from Aware installer settings file.");
						Log( LogLevel.Standard, "Reading settings from " + PathToAwareSettingsFile);
						// The Aware file is read only when no server settings file exists; the two
						// are never merged.
						XElement settings = XElement.Load(PathToAwareSettingsFile);
                        XNamespace ns = settings.Name.Namespace;
						// We only need one element from this file. We also want the element and it's namespace must exactly match this
						// since it otherwise is not our file.
                        var appSettings = settings.Element(ns + "ApplicationSettingsArray")?.Element(ns + "InstallerSettingsDataContract")?.Element(ns + "ClientSettings");
						if (appSettings == null)
						{
							this.BadAwareSettingsFile();
							return;
						}

						foreach (XElement element in appSettings.Elements())
						{
							// NOTE: case sensitive
							switch (element.Name.LocalName)
							{
								// Settings file has lower priority than command line
								case "ServerHost":
									this.SetEngineStringVariable(model, "BURN_SERVER_HOST", element.Value.Trim());
									break;
								case "ServerPort":
									this.SetEngineStringVariable(model, "BURN_SERVER_PORT", element.Value.Trim());
									break;
							}
						}
					}
					else
					{
						Log( LogLevel.Standard, "No Unite.Serversettings.xml in " + serverSettingsDir + ".");
						// Normal operation will now commence with bootstrapper prompting for missing mandatory arguments.
					}
				}
			}
			catch (Exception)
			{
				// Any read or parse error, from either file, is logged under the server settings
				// file name.
				this.BadServerSettingsFile();
			}
		}

		// Try to get the path of the '(app)settings' file of the view installation from the new aware installer InstallLoc path property
		private string GetViewAppSettingsPathFromAwareInstallerSettings(Model model)
		{
			string path = string.Empty;

			if (File.Exists(PathToAwareSettingsFile))
			{
                Log( LogLevel.Standard, "GetViewAppSettingsPathFromAwareInstallerSettings");
                Log( LogLevel.Standard, "Reading settings from " + PathToAwareSettingsFile);

				XElement settings = XElement.Load(PathToAwareSettingsFile);
                XNamespace ns = settings.Name.Namespace;
                var appSettings = settings.Element(ns + "ApplicationSettingsArray")?.Element(ns + "InstallerSettingsDataContract")?.Element(ns + "ClientSettings");
				if (appSettings == null)
				{
					this.BadAwareSettingsFile();
					return path;
				}

				foreach (XElement element in appSettings.Elements())
				{
					// NOTE: Case sensitive
					if (element.Name.LocalName == "InstallLoc")
					{
						Log( LogLevel.Standard, "InstallLoc=" + element.Value);
						path = Path.Combine(element.Value, UniteViewInstallFolder, "AppSettings.config");

						if (!File.Exists(path))
						{
							// Try and look where '(app)settings' file is if the msi is wrongly tagged for a 64 bit install
							string pathProgramW6432 = Environment.GetEnvironmentVariable("ProgramW6432");
							string pathPf86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                            Log( LogLevel.Standard, pathProgramW6432 + ", " + pathPf86);
							if (!string.IsNullOrEmpty(pathProgramW6432))
							{
								// Swaps the 64-bit Program Files prefix for the 32-bit one, e.g.
								// C:\Program Files\... becomes C:\Program Files (x86)\....
								path = path.Replace(pathProgramW6432, pathPf86);
							}

							if (!File.Exists(path))
							{
                                Log( LogLevel.Standard, $"{path} does not exist");
								// An empty string means no settings file was found.
								path = string.Empty;
							}
						}
					}
				}
			}

            Log( LogLevel.Standard, "path=" + path);
			return path;
		}

		private void BadServerSettingsFile()
		{
            Log( LogLevel.Error, "Bad format in Unite.Serversettings.xml");
		}

		private void BadViewSettingsFile()
		{
            Log( LogLevel.Error, "Bad format in InstallerSettings.xml");
		}

		private void BadAwareSettingsFile()
		{
            Log( LogLevel.Error, "Bad format in ClientInstallerSettings.xml");
		}
		
		private static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wordParam, IntPtr longParam, ref bool handled)
		{
			switch (msg)
			{
				// 0x10 is WM_CLOSE; when the message is marked handled the close is swallowed.
				case 0x10:
					handled = !QueryClose();
					break;
				case 0x112:
					// For WM_SYSCOMMAND the low four bits are masked off before the comparison
					// with SC_CLOSE (0xF060), as the command value requires.
					if (((int)wordParam & 0xFFF0) == 0xF060)
					{
						handled = !QueryClose();
					}

					break;
				case 0x0011:
					//QS
					break;
				case 0x0016:
					//ENDSESSION
					break;
			}

			return IntPtr.Zero;
		}

		private static bool QueryClose()
		{
			// In these finished states the window closes without a prompt.
			if (viewModel.State == InstallationState.Applied ||
				viewModel.State == InstallationState.Failed ||
				viewModel.State == InstallationState.DetectedNewer ||
				viewModel.State == InstallationState.DetectedPresent)
			{
				return true;
			}
			else
			{
				bool preventClose = true;
				if (!viewModel.Canceled)
				{
					string text = viewModel.State == InstallationState.Applying ? "Are you sure you want to abort the installation?" : "Are you sure you want to cancel the installation?";
					// While applying, the default button is No, so pressing Enter does not abort a
					// running install.
					MessageBoxResult canceling = viewModel.State == InstallationState.Applying
						? MessageBoxResult.No
						: MessageBoxResult.Yes;
					viewModel.Canceled = MessageBox.Show(viewModel.View, text, "Ascom Unite Installer", MessageBoxButton.YesNo, MessageBoxImage.Error, canceling)
						== MessageBoxResult.Yes;
				}

				// Returns true only when the user confirmed cancel or had already cancelled, so
				// "handled" becomes false and the close goes ahead; a No answer blocks it.
				if (!viewModel.Canceled)
				{
					preventClose = false;
				}

				return preventClose;
			}
		}
	}
}
