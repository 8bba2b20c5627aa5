using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using Ascom.Unite.Installer.Unite.Presentation.Client;
using Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts;
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace Part008.Tests
{
    public class ServerSettingsTests
    {
        /// <summary>
        /// Mono has no PresentationFramework. The installer's model and wizard only hold fields of
        /// these types (the window, the view, the page list), which the test never fills, so empty
        /// types of those names let them load.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterStandIns()
        {
            WpfStandIns.Answer("PresentationFramework", new[] { "System.Windows.Window", "System.Windows.FrameworkElement", "System.Windows.Controls.UserControl", "System.Windows.Data.CollectionViewSource" });
        }

        /// <summary>
        /// BURN_ENABLE_MULTIPLESERVERS=1 on the command line, set as Run sets it, reaches the
        /// server page over the saved settings or without any. The wizard itself builds WPF
        /// pages, so only its model is set.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MultipleServersFromTheCommandLineReachTheServerPage(bool saved)
        {
            var engine = new FakeEngine();
            foreach (var variable in new[] { "BURN_SERVER_HOST", "BURN_SERVER_PORT", "BURN_INSTALLLOCATION" })
                engine.Variables[variable] = string.Empty;
            engine.Variables["BURN_ENABLE_MULTIPLESERVERS"] = "0";
            var bootstrapper = new PresentationBootstrapper();
            TestBootstrapper.Wire(bootstrapper, engine);
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var model = new Model(bootstrapper) { Settings = new SettingsDataContract { ApplicationSettingsArray = new Collection<InstallerSettingsDataContract>() } };
            if (saved)
                model.Settings.ApplicationSettingsArray.Add(new InstallerSettingsDataContract { Name = model.UniteAmAppSettingsName, ClientSettings = new ClientSettingsDataContract { InstallLoc = "C:\\Clients\\" } });
            typeof(PresentationBootstrapper).GetMethod("SetEngineStringVariable", flags).Invoke(bootstrapper, new object[] { model, "BURN_ENABLE_MULTIPLESERVERS", "1" });
            var wizard = (WizardViewModel)FormatterServices.GetUninitializedObject(typeof(WizardViewModel));
            typeof(WizardViewModel).GetField("model", flags).SetValue(wizard, model);

            var page = new ServerSettingsViewModel(model, wizard);

            Assert.True(page.EnableMultipleServers);
            Assert.True(wizard.GetApplicationSettings(model.UniteAmAppSettingsName).ClientSettings.EnableMultipleServers);
        }

        /// <summary>
        /// Unchecking an application on the selection page keeps the engine from installing it,
        /// as its checkbox setter records it. The page's refresh builds WPF pages, so only the
        /// recording step runs.
        /// </summary>
        [Fact]
        public void AnUncheckedApplicationIsPlannedAbsent()
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var model = new Model(new PresentationBootstrapper());
            model.Packages[Model.AssignProductId] = new Model.PackageInformation();
            var page = (SelectApplicationsViewModel)FormatterServices.GetUninitializedObject(typeof(SelectApplicationsViewModel));
            typeof(SelectApplicationsViewModel).GetField("_model", flags).SetValue(page, model);

            typeof(SelectApplicationsViewModel).GetMethod("UpdatePackageInstallAction", flags).Invoke(page, new object[] { Model.AssignProductId, page.DoAction(false) });

            Assert.Equal(RequestState.Absent, model.Packages[Model.AssignProductId].RequestState);
        }
    }
}
