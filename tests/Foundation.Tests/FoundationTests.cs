/*
 * Tests for several foundation libraries: the CSV destination lookup, AES and XTEA round trips,
 * signed XML templates, typed app settings, the JSON wire names of a module data contract, and the
 * text format of the service application protocol messages. Most tests build a value, turn it into
 * text or bytes, read it back and compare the fields, so they hold only while writing and parsing
 * agree. The AppSettings test expects the setting TokenLifeTimeSeconds to hold 3600 in the test
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        // Each row gives service, message type, exchange and routing key; the first row leaves the
        // message type empty, so it serves every Alarms message type without a row of its own.
        File.WriteAllLines(file, new[] { "Alarms,,alarm.exchange,alarm.key", "Alarms,Reset,reset.exchange,reset.key" });
        var lookup = new DestinationLookup();

        Assert.True(lookup.ReadLookupTable(file));
        Assert.Equal(new RabbitConnectionDetails("reset.exchange", "reset.key"), lookup.GetServiceConnection("Alarms", "Reset"));
        // "Other" has no row of its own, so the lookup falls back to the empty-type Alarms row and
        // gives alarm.exchange / alarm.key.
        Assert.Equal(new RabbitConnectionDetails("alarm.exchange", "alarm.key"), lookup.GetServiceConnection("Alarms", "Other"));
        // A service with no row at all gives null rather than throwing.
        Assert.Null(lookup.GetServiceConnection("Unknown"));
    }

    [Fact]
    public void MissingTableFileIsReported()
    {
        // A table file that does not exist is reported by a false result, not by an exception.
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
        // A seeded Random gives the same key on every run; a round trip only needs the same key
        // and IV on both sides.
        new Random(1).NextBytes(key);
        var cipher = EncryptionHelper.EncryptStringToBytes("secret password", key, iv);
        Assert.Equal("secret password", EncryptionHelper.DecryptStringFromBytes(cipher, key, iv));
    }

    [Fact]
    public void SignedTemplateValidatesAndTamperingIsRefused()
    {
        var signed = TemplateHelper.SignContent(new XElement("Template", new XElement("Name", "A")));
        // The signed element wraps the template under Content, and GetValidContent gives back the
        // template itself once the signature matches.
        Assert.Equal("A", TemplateHelper.GetValidContent(signed).Element("Name").Value);

        // Changing one value after signing must break the signature, so the same call now gives
        // null.
        signed.Element("Content").Element("Template").Element("Name").Value = "B";
        Assert.Null(TemplateHelper.GetValidContent(signed));
    }

    [Fact]
    public void AppSettingsReadTypedValueAndReportMissingKey()
    {
        Assert.Equal(3600, AppSettings.Get<int>("TokenLifeTimeSeconds"));
        // GetSafe gives the fallback for a missing key, while Get throws an exception that names
        // the key.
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
        // The JSON uses the wire names APIs and accessToUniteAM; both members being non-null shows
        // that the contract maps them to ModuleApi and AccessToUniteAm.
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

        // Usp.Parse picks the message class from the text, so the IsType check also tests that the
        // alarm is recognised as an alarm.
        var parsed = Assert.IsType<Alarm>(Usp.Parse(alarm.ToString()));

        Assert.Equal((uint)0x1A, parsed.Id);
        Assert.Equal(12, parsed.Type);
        Assert.Equal(3, parsed.SubType);
        Assert.Equal("Bed 4", parsed.Data);
        Assert.Equal("Nurse call", parsed.Description);
        Assert.True(parsed.ConfirmationRequest);
    }

    [Fact]
    public void MessagesWithTheirDefaultsSerializeAndParseBack()
    {
        var confirmation = new PagingConfirmationResponse { Status = PagingConfirmationResponse.ResponseStatus.Accepted };
        // Priority is never set here, so the 6 read back is the default written by ToString.
        Assert.Equal(6, Assert.IsType<PagingConfirmationResponse>(Usp.Parse(confirmation.ToString())).Priority);

        var option = new InteractiveMessage.ImOption { Text = "Show", ImageToShow = new InteractiveMessage.ImOption.Image { Caption = "Bed 4" } };
        var message = new InteractiveMessage { Options = new List<InteractiveMessage.ImOption> { option } };
        // An option that shows an image is written as an Image element inside OnSelection.
        Assert.Contains("<OnSelection><Image", message.ToString());

        var activation = new AvailabilityActivation { StatusCode = UsdResponse.AvailabilityStatusCode.DoNotDisturb };
        Assert.Equal(UsdResponse.AvailabilityStatusCode.DoNotDisturb, Assert.IsType<AvailabilityActivation>(Usp.Parse(activation.ToString())).StatusCode);
    }

    [Fact]
    public void SubscriptionSequenceNumbersAboveInt32ParseBack()
    {
        // 3000000000 is above Int32.MaxValue (2147483647), so the sequence number only survives if
        // it is written and parsed as an unsigned value.
        var request = new SubscriptionRequest { Action = SubscriptionRequest.ActionType.Complete, Services = new List<SubscriptionRequest.ServiceSection> { new SubscriptionRequest.ServiceSection { Type = SubscriptionServiceType.Class, Name = "alarms", SeqNo = 3000000000 } } };
        Assert.Equal(3000000000u, Assert.IsType<SubscriptionRequest>(Usp.Parse(request.ToString())).Services.Single().SeqNo);

        var update = new SubscriptionUpdateRequest { Action = SubscriptionUpdateRequest.UpdateAction.Start, Service = new SubscriptionUpdateRequest.ServiceSection { Type = SubscriptionServiceType.Class, Name = "alarms", SeqNo = 3000000000 } };
        Assert.Equal(3000000000u, Assert.IsType<SubscriptionUpdateRequest>(Usp.Parse(update.ToString())).Service.SeqNo);
    }

    [Fact]
    public void AddressServiceIsOptionalBeforeThePort()
    {
        Assert.Equal(new object[] { "a", (ushort)77 }, new object[] { UniteAddress.Parse("10.0.0.5/a:77").Service, UniteAddress.Parse("10.0.0.5/a:77").Port });
        // With nothing between the slash and the colon the service comes back null, and the port
        // 77 is still read.
        Assert.Equal(new object[] { null, (ushort)77 }, new object[] { UniteAddress.Parse("10.0.0.5/:77").Service, UniteAddress.Parse("10.0.0.5/:77").Port });
    }

    [Fact]
    public void XteaRoundTrip()
    {
        // The key is 16 characters, and the cipher text must differ from the plain text and
        // decrypt back to it.
        var cipher = XTEA.Encrypt("message text", "0123456789abcdef");
        Assert.NotEqual("message text", cipher);
        Assert.Equal("message text", XTEA.Decrypt(cipher, "0123456789abcdef"));
    }
}
