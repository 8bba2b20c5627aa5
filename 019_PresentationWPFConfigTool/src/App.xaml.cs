using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using IdentityModel.OidcClient;
using Presentation.WPF.ConfigTool.Helpers;
using Presentation.WPF.ConfigTool.Views;

namespace Presentation.WPF.ConfigTool
{
    /// <summary>
    /// The admin tool starts with the login window; after the login the bootstrapper shows the
    /// shell. Logging out starts the tool again with the given arguments.
    /// </summary>
    public partial class App : IClaimsIdentityManagerLogout, ILicensedApplication, IAutoLockApp, ILogout
    {
        public string[] StartupArgs { get; set; } = new string[0];

        public IDictionary<string, LicensedProduct> LicensedProducts { get; } = new Dictionary<string, LicensedProduct>();

        public int AutoLockMinutes { get; private set; }

        public int AutoLockWarningSeconds { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            this.StartupArgs = e.Args;
            new LoginView().Show();
        }

        public async void LogoutWithCommandLineParameters(string restartCommandLineParameters)
        {
            if (OpenIdLogout.LoginUsingOIDC && OpenIdLogout.Client != null)
            {
                await OpenIdLogout.Client.LogoutAsync(new LogoutRequest { IdTokenHint = OpenIdLogout.OpenIdToken });
            }

            Process.Start(Assembly.GetEntryAssembly().Location, restartCommandLineParameters);
            Current.Shutdown();
        }

        public void Logout()
        {
            this.LogoutWithCommandLineParameters(string.Empty);
        }

        /// <summary>
        /// Products are keyed by their software type, which the licence checks look up.
        /// </summary>
        public async Task ReloadLicensedProducts()
        {
            var products = await LicensingFacade.Instance.GetLicensedProducts();
            this.LicensedProducts.Clear();
            foreach (var product in products)
            {
                this.LicensedProducts[product.Type] = product;
            }
        }

        /// <summary>
        /// Reads the shared auto-lock settings, then starts watching the idle time.
        /// </summary>
        public async Task LoadAutoLockSettingsAsync()
        {
            this.AutoLockMinutes = await GetIntSetting(Constants.AutoLockMinutesSettingKey);
            this.AutoLockWarningSeconds = await GetIntSetting(Constants.AutoLockWarningSecondsSettingKey);

            // Make sure there are at least 2 seconds warning if there is an auto lock so the user can stop the process.
            if (this.AutoLockMinutes > 0 && this.AutoLockWarningSeconds < 2)
            {
                this.AutoLockWarningSeconds = 2;
            }

            AutoLockControl.Start();
        }

        private static async Task<int> GetIntSetting(string key)
        {
            var query = new ApplicationSettingLiteQuery(Constants.PlatformApplicationIdentifierGuid, Constants.UniteAssignCategoryKey, key) { SettingKeyStartsWith = false };
            var setting = await CommandFacade.SendQuery<ApplicationSettingLiteQueryResult>(query);
            return (setting.Items?.FirstOrDefault() as ApplicationSettingAddOrUpdateLiteCommand)?.IntValue ?? 0;
        }
    }
}
