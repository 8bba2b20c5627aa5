/*
 * Drives the installer page where the user enters the Unite AM server host and port and the client
 * install location. The constructor takes starting values from engine variables, then from the
 * stored client settings, creating those settings if they are absent. The property setters write
 * each value back into that settings object. Every change of host, port or the skip flag runs
 * Refresh, which makes a blocking HTTPS GET to the token service and sets CanProceed from the
 * result. The outcome is kept as a short information text plus a detail text and header, which
 * ShowDetailsCommand shows in a message box.
 */
using Ascom.Unite.Installer.Unite.Common;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
    public class ServerSettingsViewModel : PageViewModel
    {
        private readonly Model model;
        private readonly WizardViewModel wizardViewModel;

        private string serverHost;
        private string serverPort;
        private bool skipValidation;
        /// <summary>
        /// Set only by ValidateUniteAmConnection: it is cleared at the start of each check and set
        /// true only after a 200 response. Refresh reads it to decide CanProceed.
        /// </summary>
        private bool valid;
        private bool enableMultipleServers;

        /// <summary>
        /// Stored client settings that the setters write through to. It is null until the
        /// constructor assigns it, so every setter checks for null before writing.
        /// </summary>
        private readonly ClientSettingsDataContract settings;

        // Displayed information to the user at the bottom of the page.
        private string information;

        // Extra information used in a message box. Both extra information and its head are shown when the user hits the information displayed at the bottom of the page.
        private string extraInformation;
        private string extraInformationHeader;

        private const string TokenServiceUrl = "https://{0}:{1}/Services/TokenServiceHost.svc";

        public ServerSettingsViewModel(Model model, WizardViewModel wizardViewModel) : base(true)
        {
            this.model = model;
            this.wizardViewModel = wizardViewModel;
            // Each of these assignments runs Refresh, so a connection check is already made here.
            // At this point settings is still null, so nothing is written back.
            this.ServerHost = model.Engine.StringVariables["BURN_SERVER_HOST"];
            this.ServerPort = model.Engine.StringVariables["BURN_SERVER_PORT"];
            // Both values are set to false before the stored settings are read;
            // EnableMultipleServers is read afterwards as host and port are.
            this.EnableMultipleServers = this.SkipValidation = false;
            string defaultInstallLocation = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            // Logs the model's install location as it stands, before it is assigned further down.
            System.Diagnostics.Trace.WriteLine("BURN_INSTALLLOCATION " + InstallLocation);

            // Get parameter values from the stored project file first and if not defined there then from the install command line for UNITE AM

            string installLocation;
            var installerSettings = wizardViewModel.GetApplicationSettings(model.UniteAmAppSettingsName);
            // With no stored client settings, a new object is attached to the application settings
            // and filled from the engine variables.
            if (installerSettings.ClientSettings == null)
            {
                installerSettings.ClientSettings = new ClientSettingsDataContract();
                this.settings = installerSettings.ClientSettings;

                // ServerSettings
                settings.ServerHost = this.ServerHost = model.Engine.StringVariables["BURN_SERVER_HOST"];
                settings.ServerPort = this.ServerPort = model.Engine.StringVariables["BURN_SERVER_PORT"];
                // Multiple servers are enabled only when the variable is exactly "1".
                this.EnableMultipleServers = model.Engine.StringVariables["BURN_ENABLE_MULTIPLESERVERS"] == "1";
                installLocation = model.Engine.StringVariables["BURN_INSTALLLOCATION"];
            }
            else
            {
                this.settings = installerSettings.ClientSettings;

                // The helper gets the variable name and the stored value and returns the value
                // used here; the setter then writes that value back into settings.
                this.ServerHost = wizardViewModel.CommandLineFirst("BURN_SERVER_HOST", settings.ServerHost);
                this.ServerPort = wizardViewModel.CommandLineFirst("BURN_SERVER_PORT", settings.ServerPort);
                // Removes every " (x86)" from the stored path; for example, C:\Program Files
                // (x86)\Ascom\ becomes C:\Program Files\Ascom\.
                installLocation = this.settings.InstallLoc.Replace(" (x86)", string.Empty); ;
                this.EnableMultipleServers = wizardViewModel.CommandLineFirst("BURN_ENABLE_MULTIPLESERVERS", settings.EnableMultipleServers);
            }
            // A null or empty location falls back to the Program Files folder plus Ascom\Ascom
            // Unite Clients\. The value goes straight to the model and to settings, so no
            // InstallLocation change notification is raised here.
            settings.InstallLoc = this.model.InstallLocation = !string.IsNullOrEmpty(installLocation) ? installLocation : Path.Combine(defaultInstallLocation, "Ascom\\Ascom Unite Clients\\");

            // Shows the detail text under its header when the last check produced one. Otherwise
            // it shows only the short information, as after an empty host or port, which leaves
            // the detail text cleared.
            this.ShowDetailsCommand = new RelayCommand(obj =>
            {
                if (!string.IsNullOrEmpty(this.extraInformation))
                {
                    MessageBox.Show(this.extraInformation, this.extraInformationHeader);
                }
                else
                {
                    MessageBox.Show(this.information);
                }
            });
        }
        /// <summary>
        /// Becomes false as soon as any of the four client products is reported installed. Refresh
        /// raises its change so the view reads it again.
        /// </summary>
        public bool CanEditInstallLocation => !wizardViewModel.IsProductInstalled("UniteAMClient") && !wizardViewModel.IsProductInstalled("AlarmAgentClient") && !wizardViewModel.IsProductInstalled("AssignClient") && !wizardViewModel.IsProductInstalled("EventViewClient");

        public override string Header => "Server setting";

        public override string Description => "Enter the path to the server";

        public RelayCommand ShowDetailsCommand { get; }

        public string ServerHost
        {
            get { return this.serverHost; }
            // Non-empty values are trimmed, while null or empty values are kept as given. The
            // result is copied to settings when they exist and then checked again through Refresh.
            set
            {
                this.serverHost = value;
                if (!string.IsNullOrEmpty(this.serverHost))
                {
                    this.serverHost = this.serverHost.Trim();
                }
                RaisePropertyChanged(() => this.ServerHost);
                if (this.settings != null)
                {
                    settings.ServerHost = this.ServerHost;
                }
                this.Refresh();
            }
        }

        public string ServerPort
        {
            get { return this.serverPort; }
            // Follows the same rules as ServerHost: trim, copy to settings when they exist, then
            // Refresh.
            set
            {
                this.serverPort = value;
                if (!string.IsNullOrEmpty(this.serverPort))
                {
                    this.serverPort = this.serverPort.Trim();
                }
                RaisePropertyChanged(() => ServerPort);
                if (this.settings != null)
                {
                    this.settings.ServerPort = ServerPort;
                }
                this.Refresh();
            }
        }

        public bool SkipValidation
        {
            get => this.skipValidation;
            // Not stored in settings. It only widens the CanProceed rule in Refresh, so changing
            // it runs a new check.
            set
            {
                this.skipValidation = value;
                RaisePropertyChanged(() => this.SkipValidation);
                this.Refresh();
            }
        }

        public bool EnableMultipleServers
        {
            get => this.enableMultipleServers;
            // Copied to settings but, unlike host and port, it does not run Refresh.
            set
            {
                this.enableMultipleServers = value;
                RaisePropertyChanged(() => this.EnableMultipleServers);
                if (this.settings != null)
                {
                    settings.EnableMultipleServers = this.EnableMultipleServers;
                }
            }
        }
        public string InstallLocation
        {
            get { return model.InstallLocation; }
            // Kept on the model rather than in a field of this class, and mirrored into settings
            // once they exist.
            set
            {
                model.InstallLocation = value;
                RaisePropertyChanged(() => InstallLocation);
                if (this.settings != null)
                {
                    this.settings.InstallLoc = model.InstallLocation;
                }
            }
        }

        public string Information
        {
            get { return information; }
            set
            {
                information = value;
                RaisePropertyChanged(() => Information);
            }
        }

        /// <summary>
        /// Checks host and port, then requests the token service URL. It returns nothing and
        /// reports the outcome only through valid, Information, and the detail text and header.
        /// </summary>
        public void ValidateUniteAmConnection(string host, string port)
        {
            string serverHost = host;
            string serverPort = port;

            // Reset first, so an early return leaves the page invalid and without stale detail
            // text.
            this.valid = false;
            this.extraInformation = string.Empty;

            if (string.IsNullOrWhiteSpace(serverHost))
            {
                this.Information = "Provided Unite AM server cannot be empty.";
                return;
            }

            // A port that is null, empty or only whitespace is rejected, in the same way as the
            // host check above.
            if (string.IsNullOrEmpty(serverPort) || string.IsNullOrEmpty(serverPort.Trim()))
            {
                this.Information = "Provided Unite AM server port cannot be empty.";
                return;
            }

            // Only the port is trimmed here; a host that comes through the ServerHost setter has
            // already been trimmed there.
            string tokenServiceUri = string.Format(TokenServiceUrl, serverHost, serverPort.Trim());
            string thumbPrint = string.Empty;

            try
            {
                // This sets the protocols for the whole process, because ServicePointManager is
                // global, so later web requests use them too.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                var so = WebRequest.Create(tokenServiceUri) as HttpWebRequest;
                // The timeout is 15000 ms. GetResponse is synchronous, so an unreachable host can
                // hold the calling thread for about 15 seconds.
                so.Timeout = 15000;
                so.Method = "GET";
                using (var wr = so.GetResponse() as HttpWebResponse)
                {
                    // This is the certificate the connection presented; it becomes readable text
                    // in the detail message. If there is none, thumbPrint stays empty.
                    if (so.ServicePoint.Certificate != null)
                    {
                        var cert = new X509Certificate2(so.ServicePoint.Certificate);
                        thumbPrint = $"Valid Site certificate: {Environment.NewLine}{cert}";
                    }

                    // GetResponse already throws a WebException for error statuses. This check
                    // sends any other non-200 result down the same failure path.
                    if (wr.StatusCode != HttpStatusCode.OK)
                    {
                        throw new Exception($"HttpStatusCode: {wr.StatusCode}");
                    }
                }
            }
            catch (Exception ex)
            {
                // If there is an inner exception, its message is appended directly after the outer
                // message in the detail text.
                var innerex = string.Empty;
                if (ex.InnerException != null)
                {
                    innerex = ex.InnerException.Message;
                }
                this.extraInformation = $"Host: {serverHost}{Environment.NewLine}{Environment.NewLine}" +
                                        $"Url: {tokenServiceUri}{Environment.NewLine}{Environment.NewLine}" +
                                        $"Message: {ex.Message}{innerex}{Environment.NewLine}";
                this.extraInformationHeader = "Unable to connect";

                this.Information = "Unable to connect. Click for details.";
                // Uses a null-conditional call because the setters in the constructor run this
                // method before ShowDetailsCommand is created.
                this.ShowDetailsCommand?.RaiseCanExecuteChanged();

                return;
            }

            // Reached only when the response was 200 and nothing threw.
            this.valid = true;

            this.extraInformation = $"Host: {serverHost}{Environment.NewLine}{Environment.NewLine}" +
                                    $"Url: {tokenServiceUri}{Environment.NewLine}{Environment.NewLine}" +
                                    $"Certificate: {thumbPrint}";
            this.extraInformationHeader = "Valid connection";

            this.Information = "Valid connection. Click for details.";
        }

        public void Refresh()
        {
            // Check Url
            ValidateUniteAmConnection(this.serverHost, this.serverPort);

            // Worked cases: a failed check with skip on, host srv01 and port 8443 allows
            // proceeding; the same with an empty port does not; a successful check allows it
            // whatever the skip flag is.
            this.CanProceed = this.valid || (this.skipValidation && !string.IsNullOrWhiteSpace(this.serverHost) && !string.IsNullOrWhiteSpace(this.serverPort));

            // Reasons for not allowing to change installation location can be changed during installation due to customer selection (e.g. single or multiinstallation).
            RaisePropertyChanged(() => CanEditInstallLocation);
        }

        public override void BecameCurrent()
        {
            base.BecameCurrent();

            //Inside the becameCurrent method, we call the refresh events and disable the install-next button from showing.
            //It is not shown until all values are validated / certificate checked.
            this.Refresh();
        }
    }
}
