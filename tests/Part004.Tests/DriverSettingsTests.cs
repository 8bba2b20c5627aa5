using System;
using System.Linq;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Services.DataContracts;
using Xunit;

// A driver's settings as the alarm configuration's Driver settings tab gets them (GetIntegration,
// IntegrationConverter) and saves them (UpdateDriverSettings, DriverConverter), through the maps
// MapperInitializer registers; 016's SettingsTemplateSelector picks each editor from the kind.
public class DriverSettingsTests
{
    /// <summary>
    /// Mono has no PresentationCore. MapperInitializer's models hold BitmapImage fields and
    /// properties that no map fills, so an empty type of that name lets the registration run.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RegisterStandIns()
    {
        WpfStandIns.Answer("PresentationCore", new[] { "System.Windows.Media.Imaging.BitmapImage" });
    }

    [Fact]
    public void DriverSettings_LoadWithTheKindsTheEditorsAreChosenByAndAreSaved()
    {
        var integration = new IntegrationDataContract
        {
            Id = 3,
            Name = "Ward A",
            Driver = new DriverDataContract
            {
                Id = 4,
                Settings = new[]
                {
                    new SettingDataContract { DisplayName = "Mode", Kind = SettingKindDataContract.Enum, Value = "1", EnumOptions = new System.Collections.Generic.Dictionary<int, string> { { 1, "Fast" }, { 2, "Slow" } } },
                    new SettingDataContract { DisplayName = "Version", Kind = SettingKindDataContract.ReadOnly, Value = "2.1" }
                }
            }
        }.Convert();

        // The selector gives Type the Enum editor and Value the read-only one.
        var settings = integration.Driver.Settings;
        Assert.Equal(SettingKindModel.Type, settings[0].Kind);
        Assert.Equal(SettingKindModel.Value, settings[1].Kind);
        Assert.Equal("Fast", settings[0].DisplayValue);

        settings[0].Value = "2";
        var sent = integration.Driver.Convert();
        Assert.Equal(new[] { "2", "2.1" }, sent.Settings.Select(s => s.Value));
        Assert.Equal(SettingKindDataContract.Enum, sent.Settings.First().Kind);
    }
}
