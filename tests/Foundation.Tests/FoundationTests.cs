using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Linq;
using Ascom.Unite.MessageQueue.CommonNames;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.ServiceApplicationProtocol;
using Ascom.Unite.ServiceApplicationProtocol.Utp;
using Ascom.Unite.UtilityLibrary.DotNet;
using Ascom.Unite.UtilityLibrary.DotNet.Extensions;
using Xunit;

public class DestinationLookupTests
{
    [Fact]
    public void LookupTableResolvesServiceAndMessageTypeWithGeneralFallback()
    {
        var file = Path.GetTempFileName();
        File.WriteAllLines(file, new[] { "Alarms,,alarm.exchange,alarm.key", "Alarms,Reset,reset.exchange,reset.key" });
        var lookup = new DestinationLookup();

        Assert.True(lookup.ReadLookupTable(file));
        Assert.Equal(new RabbitConnectionDetails("reset.exchange", "reset.key"), lookup.GetServiceConnection("Alarms", "Reset"));
        Assert.Equal(new RabbitConnectionDetails("alarm.exchange", "alarm.key"), lookup.GetServiceConnection("Alarms", "Other"));
        Assert.Null(lookup.GetServiceConnection("Unknown"));
    }

    [Fact]
    public void MissingTableFileIsReported()
    {
        Assert.False(new DestinationLookup().ReadLookupTable("/nonexistent/table.csv"));
    }
}

public class UtilityDotNetTests
{
    [Fact]
    public void AesRoundTrip()
    {
        var key = new byte[32];
        var iv = new byte[16];
        new Random(1).NextBytes(key);
        var cipher = EncryptionHelper.EncryptStringToBytes("secret password", key, iv);
        Assert.Equal("secret password", EncryptionHelper.DecryptStringFromBytes(cipher, key, iv));
    }

    [Fact]
    public void SignedTemplateValidatesAndTamperingIsRefused()
    {
        var signed = TemplateHelper.SignContent(new XElement("Template", new XElement("Name", "A")));
        Assert.Equal("A", TemplateHelper.GetValidContent(signed).Element("Name").Value);

        signed.Element("Content").Element("Template").Element("Name").Value = "B";
        Assert.Null(TemplateHelper.GetValidContent(signed));
    }

    [Fact]
    public void AppSettingsReadTypedValueAndReportMissingKey()
    {
        Assert.Equal(3600, AppSettings.Get<int>("TokenLifeTimeSeconds"));
        Assert.Equal(5, AppSettings.GetSafe("Absent", 5));
        Assert.Equal("Absent", Assert.Throws<AppSettingNotFoundException>(() => AppSettings.Get<int>("Absent")).Key);
    }
}

public class ModuleDataContractTests
{
    [Fact]
    public void ConnectionUsesModuleWireNames()
    {
        var serializer = new DataContractJsonSerializer(typeof(ConnectionDataContract));
        var json = "{\"APIs\":{},\"accessToUniteAM\":{}}";
        var connection = (ConnectionDataContract)serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(json)));
        Assert.NotNull(connection.ModuleApi);
        Assert.NotNull(connection.AccessToUniteAm);
    }
}

public class ServiceApplicationProtocolTests
{
    [Fact]
    public void AlarmSerializesAndParsesBack()
    {
        var alarm = new Alarm { Id = 0x1A, Type = 12, SubType = 3, Data = "Bed 4", Description = "Nurse call", ConfirmationRequest = true };

        var parsed = Assert.IsType<Alarm>(Usp.Parse(alarm.ToString()));

        Assert.Equal((uint)0x1A, parsed.Id);
        Assert.Equal(12, parsed.Type);
        Assert.Equal(3, parsed.SubType);
        Assert.Equal("Bed 4", parsed.Data);
        Assert.Equal("Nurse call", parsed.Description);
        Assert.True(parsed.ConfirmationRequest);
    }

    [Fact]
    public void XteaRoundTrip()
    {
        var cipher = XTEA.Encrypt("message text", "0123456789abcdef");
        Assert.NotEqual("message text", cipher);
        Assert.Equal("message text", XTEA.Decrypt(cipher, "0123456789abcdef"));
    }
}
