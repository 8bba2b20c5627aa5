/*
 * Builds license inputs in memory and checks how LicenseDocument and ModuleKeyFile handle them.
 * Signed license XML, given directly or base64-encoded between marker lines in a generated PDF, is
 * parsed and then refused for its signature. A PDF without the markers is malformed. A module key
 * file yields its customer and key although validation fails.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Ascom.Unite.License.Utilities;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

public class LicenseTests
{
    private const string Products = "<Product type=\"Unite\" name=\"Unite\" licenseCode=\"A1\"><Key name=\"bLicType\"><Value>1</Value></Key></Product>";

    // Signed with a key made here, which is not the product's (the product embeds none).
    private static string Sign(string data)
    {
        // Makes a new 2048-bit key for each call and signs the UTF-8 bytes with SHA256.
        using (var rsa = new RSACryptoServiceProvider(2048))
        {
            return Convert.ToBase64String(rsa.SignData(Encoding.UTF8.GetBytes(data), "SHA256"));
        }
    }

    private static XDocument SignedLicense()
    {
        // The signature covers the same Products text that LicenseData holds as escaped element
        // text.
        return new XDocument(new XElement("License", new XAttribute("version", "1.0"),
            new XElement("LicenseData", Products),
            new XElement("LicenseSignature", Sign(Products))));
    }

    private static MemoryStream Pdf(params string[] lines)
    {
        var output = new MemoryStream();
        var document = new Document();
        PdfWriter.GetInstance(document, output);
        document.Open();
        foreach (var line in lines)
        {
            document.Add(new Paragraph(line));
        }

        document.Close();
        // Closing the document also closes the writer's output stream, so a new readable stream is
        // made from its bytes.
        return new MemoryStream(output.ToArray());
    }

    [Fact]
    public void SignedLicensePdfIsReadButRefused()
    {
        var encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(SignedLicense().ToString()));
        var pdf = Pdf("Licence", "---------------- LICENSE START ----------------", encoded, "---------------- LICENSE END ----------------");

        Assert.Throws<InvalidLicenseSignatureException>(() => LicenseDocument.Parse(pdf));
        Assert.Throws<InvalidLicenseSignatureException>(() => LicenseDocument.LoadFromXml(SignedLicense()));
    }

    [Fact]
    public void PdfWithoutLicenseBlockIsMalformed()
    {
        Assert.Throws<InvalidLicenseFormatException>(() => LicenseDocument.Parse(Pdf("No licence data here")));
    }

    [Fact]
    public void ModuleKeyFileIsReadAndItsSignatureChecked()
    {
        const string serial = "<Customer>Hospital</Customer><ModuleKey>000123</ModuleKey>";
        var rsaFile = new XElement("KeyFile", new XElement("SerialData", serial), new XElement("Signature", Sign(serial))).ToString();
        var keyAppFile = new XElement("KeyFile", new XElement("SignatureVersion", "5"), new XElement("SerialData", serial), new XElement("Signature", "0000000000000000")).ToString();

        // The call returns false but has already filled the model from SerialData.
        Assert.False(ModuleKeyFile.ParseAndValidateModuleKeyFile(rsaFile, out var model));
        Assert.Equal("Hospital", model.Customer);
        Assert.Equal("000123", model.ModuleKey);
        // A file that adds a SignatureVersion element is refused too.
        Assert.False(ModuleKeyFile.ParseAndValidateModuleKeyFile(keyAppFile, out model));
        // Input that is not XML yields false rather than an exception.
        Assert.False(ModuleKeyFile.ParseAndValidateModuleKeyFile("not xml", out model));
    }

    [Fact]
    public void VirtualModuleKeyOneIsAcceptedWithoutNetwork()
    {
        Assert.True(LicenseDocument.ValidateModuleKeyAgainstModule("0001", "virtual-Messaging-1"));
    }
}
