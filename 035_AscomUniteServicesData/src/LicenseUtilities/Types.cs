namespace Ascom.Unite.LicenseUtilities.Types
{
    /// <summary>
    /// The license information an integration template carries; its member names are the XML
    /// element names of the template's license block.
    /// </summary>
    public class LicenseInfo
    {
        public string IntegrationLicenseKey { get; set; }

        public string LocationLicenseKey { get; set; }

        public string SoftwareType { get; set; }
    }

    /// <summary>
    /// Signed license content: the content and its signature.
    /// </summary>
    public class SignedContent
    {
        public LicenseInfo Content { get; set; }

        public string Signature { get; set; }
    }
}
