/*
 * Reads a license PDF, takes the base64 block between its LICENSE START and LICENSE END markers,
 * decodes it to XML, checks an RSA signature against a public key embedded in the assembly, and
 * turns the signed payload into products with named entries. Parse runs ExtractXml and then
 * LoadFromXml, so the signature is checked in both steps. ValidateSoftwareType must pass for a
 * software type before GetLicenseValue returns that type's values, because the flag it sets on
 * each product is what GetLicenseValue checks. ValidateModuleKeyAgainstModule has the shape of the
 * validator parameter and asks a host for its module keys over HTTPS.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Ascom.Unite.License.Utilities.Models;
using Ascom.Unite.UtilityLibrary.Helpers;

namespace Ascom.Unite.License.Utilities
{
    public sealed class LicenseDocument
    {
        /// <summary>
        /// Filled only by ParseLicenseXml, in the order the Product elements appear in the payload.
        /// </summary>
        private readonly List<Product> products = new List<Product>();

        /// <summary>
        /// Private so instances come only from the factories, which verify the signature before
        /// products are filled.
        /// </summary>
        private LicenseDocument()
        {
        }

        internal IEnumerable<Product> Products
        {
            get
            {
                // Callers cannot add or remove products, but the Product objects themselves can
                // still be changed.
                return this.products.AsReadOnly();
            }
        }

        public static LicenseDocument Parse(Stream stream)
        {
            var docXml = ExtractXml(stream);
            return LoadFromXml(docXml);
        }

        public static LicenseDocument Parse(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return Parse(stream);
            }
        }

        /// <summary>
        /// Reads the whole file into memory and then parses the same open stream, so the returned
        /// bytes and XML come from one opening of the file.
        /// </summary>
        public static Tuple<XDocument, byte[]> ExtractXml(string fileName)
        {
            // FileShare.ReadWrite lets the file open even while another process holds it open for
            // writing.
            using (var filestream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var fileContents = new byte[filestream.Length];
                filestream.Read(fileContents, 0, (int)filestream.Length);
                // Rewinds after the byte copy, because otherwise parsing would start at the end of
                // the stream.
                filestream.Position = 0;
                XDocument doc = ExtractXml(filestream);
                return new Tuple<XDocument, byte[]>(doc, fileContents);
            }
        }

        /// <summary>
        /// Runs validator on each product of this type, passing its ModuleKeyConstraint and the
        /// host name. It stops at the first failure: that product is flagged false, products after
        /// it keep their old flag, and earlier ones stay true. Throws SoftwareTypeMissingException
        /// when no product has the type, and returns true only if every matching product passed.
        /// </summary>
        internal bool ValidateSoftwareType(string softwareType, string hostName, Func<string, string, bool> validator)
        {
            var softwareProducts = products.Where(product => product.Type == softwareType).ToList();
            if (!softwareProducts.Any())
            {
                throw new SoftwareTypeMissingException(string.Format(CultureInfo.InvariantCulture, "Software type {0} is not present in the document.", softwareType));
            }

            foreach (var product in softwareProducts)
            {
                if (validator(product.ModuleKeyConstraint, hostName))
                {
                    product.ModuleKeyConstraintValidated = true;
                }
                else
                {
                    product.ModuleKeyConstraintValidated = false;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Type is compared ordinally and case-sensitively. Returns null when no product matches.
        /// SingleOrDefault throws InvalidOperationException if two products of the type both hold
        /// the key.
        /// </summary>
        public string GetLicenseValue(string softwareType, string key)
        {
            var product = products.SingleOrDefault(item => item.Type.Equals(softwareType) && item.LicenseEntries.ContainsKey(key));
            if (product != null)
            {
                // Values are withheld until ValidateSoftwareType has passed this product.
                if (!product.ModuleKeyConstraintValidated)
                {
                    throw new SoftwareTypeNotValidatedException(string.Format(CultureInfo.InvariantCulture, "Software type {0} has not been validated against the module key", softwareType));
                }

                return product.LicenseEntries[key].Value;
            }

            return null;
        }

        /// <summary>
        /// The steps run in this order: PDF text, marked block, base64 to UTF-8, XML, then
        /// signature. Base64 and XML errors propagate as their own exceptions.
        /// </summary>
        public static XDocument ExtractXml(Stream stream)
        {
            // Line breaks are removed because the pattern's dot does not match newlines, so a
            // base64 block split over lines would otherwise not match.
            var extractedLicenseData = ExtractLicenseData(RemoveLineBreaks(PdfToText(stream)));
            if (string.IsNullOrEmpty(extractedLicenseData))
            {
                throw new InvalidLicenseFormatException(string.Format(CultureInfo.InvariantCulture, "The PDF document does not contain valid license data."));
            }

            var docXml = XDocument.Parse(DecodeLicenseData(extractedLicenseData));
            if (!ValidateSignature(docXml))
            {
                throw new InvalidLicenseSignatureException("License document has an invalid signature.");
            }

            return docXml;
        }

        /// <summary>
        /// Checks the signature before parsing, so an XDocument from any source is verified.
        /// </summary>
        internal static LicenseDocument LoadFromXml(XDocument xmlDocument)
        {
            var document = new LicenseDocument();
            if (!ValidateSignature(xmlDocument))
            {
                throw new InvalidLicenseSignatureException("License document has an invalid signature.");
            }

            document.ParseLicenseXml(xmlDocument);
            return document;
        }

        /// <summary>
        /// Matches after stripping leading zeros; for example, key 00042 matches a value element
        /// holding 42. Any failure is caught and returned as false, such as a null key, an
        /// unreachable host, an HTTP error status or malformed XML.
        /// </summary>
        internal static bool ValidateModuleKeyAgainstModule(string moduleKey, string hostname)
        {
            try
            {
                // Key 1 in any zero-padded form, such as 0001, is accepted without a network call
                // when the host is a virtual module host.
                if (moduleKey.TrimStart('0') == "1" && VirtualModuleAddressHelper.IsVirtualModuleHost(hostname))
                {
                    return true;
                }

                var builder = new UriBuilder(Uri.UriSchemeHttps, hostname, 443, "alluser/ModKeyNumber.xml");
                var req = HttpWebRequest.Create(builder.Uri);
                var response = (HttpWebResponse)req.GetResponse();
                var stream = response.GetResponseStream();

                string xml;
                using (var reader = new StreamReader(stream))
                {
                    xml = reader.ReadToEnd();
                }

                var xmlDoc = XDocument.Parse(xml);

                // A value element at any depth in the response counts.
                return xmlDoc.Descendants("value").Any(element => element.Value.TrimStart('0') == moduleKey.TrimStart('0'));
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string PdfToText(Stream pdfStream)
        {
            return PdfToTextConverter.ConvertToText(pdfStream);
        }

        private static string RemoveLineBreaks(string text)
        {
            var sb = new StringBuilder();
            foreach (var character in text.Where(character => (character != '\r') && (character != '\n')))
            {
                sb.Append(character);
            }

            return sb.ToString();
        }

        /// <summary>
        /// With several marked blocks in the text, the greedy group runs from the first start
        /// marker to the last end marker. No match returns null, which ExtractXml turns into
        /// InvalidLicenseFormatException.
        /// </summary>
        private static string ExtractLicenseData(string text)
        {
            var match = Regex.Match(text, @"----------------\s*LICENSE\s*START\s*----------------(.*)----------------\s*LICENSE\s*END\s*----------------");

            if (!match.Success || (match.Groups.Count != 2))
            {
                return null;
            }

            return match.Groups[1].Value;
        }

        private static string DecodeLicenseData(string text)
        {
            // Invalid base64 throws FormatException, which is not caught here.
            var licenseDataBytes = System.Convert.FromBase64String(text);
            return Encoding.UTF8.GetString(licenseDataBytes);
        }

        /// <summary>
        /// A missing attribute or element gives an empty string, so the Product strings set from
        /// these helpers are never null.
        /// </summary>
        private static string GetAttributeValue(string attributeName, XElement element)
        {
            var xAttribute = element.Attribute(attributeName);
            if (xAttribute == null)
            {
                return string.Empty;
            }

            return xAttribute.Value;
        }

        private static string GetElementValue(string elementName, XElement element)
        {
            var xElement = element.Element(elementName);
            if (xElement == null)
            {
                return string.Empty;
            }

            return xElement.Value;
        }

        /// <summary>
        /// The signed bytes are the UTF-8 of the LicenseData element's text value after XML
        /// unescaping, not its raw markup. Single throws if either element is missing or repeated.
        /// </summary>
        private static bool ValidateSignature(XDocument doc)
        {
            var licenseDataBytes = Encoding.UTF8.GetBytes(doc.Descendants("LicenseData").Single().Value);
            var licenseSignature = System.Convert.FromBase64String(doc.Descendants("LicenseSignature").Single().Value);

            return ValidateSignature(licenseDataBytes, licenseSignature);
        }

        /// <summary>
        /// Verifies an RSA PKCS#1 v1.5 signature over the SHA-256 hash of payload, using an RSA XML
        /// public key from an embedded resource. Returns false if that resource is absent.
        /// ModuleKeyFile also calls this for RSA-signed key files.
        /// </summary>
        internal static bool ValidateSignature(byte[] payload, byte[] signature)
        {
            var keyStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.License.Utilities.PublicKey.xml");

            if (keyStream != null)
            {
                using (var reader = new StreamReader(keyStream))
                {
                    var publicKey = reader.ReadToEnd();
                    var provider = new RSACryptoServiceProvider();
                    provider.FromXmlString(publicKey);
                    var deformatter = new RSAPKCS1SignatureDeformatter(provider);
                    deformatter.SetHashAlgorithm("SHA256");
                    var hash = new SHA256Managed().ComputeHash(payload);
                    var verified = deformatter.VerifySignature(hash, signature);
                    return verified;
                }
            }
            else
            {
                return false;
            }
        }

        private void ParseLicenseXml(XContainer doc)
        {
            // ReSharper disable once PossibleNullReferenceException
            // We have already checked if for Signature BEFORE calling this
            var licenseNode = doc.Element("License");
            // Element looks only at the top level, so License must be the document root.
            if (licenseNode == null)
            {
                throw new InvalidLicenseFormatException("Invalid license document. Document is missing License-node");
            }

            var versionAttr = licenseNode.Attribute("version");
            // A missing version is accepted, but any value present other than exactly 1.0 is
            // rejected.
            if ((versionAttr != null) && versionAttr.Value != "1.0")
            {
                throw new InvalidLicenseFormatException("Unsupported license version. This parser only parses version 1.0");
            }

            var issueType = IssueType.unlimitedTime;
            var issueTypeAttr = licenseNode.Attribute("issueType");
            // Enum.TryParse is case-sensitive and also accepts numbers, so 1 gives timeLimited.
            // Unknown text leaves unlimitedTime.
            if ((issueTypeAttr != null) && Enum.TryParse(issueTypeAttr.Value, out IssueType parsedIssueType))
            {
                issueType = parsedIssueType;
            }

            DateTime? issueDate = null;
            var issueDateAttr = licenseNode.Attribute("issueDate");
            // Parsing uses the current culture, and an unparsable date is ignored like a missing
            // one.
            if (issueDateAttr != null && DateTime.TryParse(issueDateAttr.Value, out DateTime parsedIssueDate))
            {
                issueDate = parsedIssueDate;
            }

            var expireDate = DateTime.MaxValue;
            var expireDateAttr = licenseNode.Attribute("expireDate");
            if (expireDateAttr != null && DateTime.TryParse(expireDateAttr.Value, out DateTime parsedExpireDate))
            {
                expireDate = parsedExpireDate;
            }

            var licenseDataElemet = doc.Descendants("LicenseData").Single().Value;
            // The payload text may hold several Product elements side by side, so it is wrapped in
            // one root to parse.
            var licenseDataDoc = XDocument.Parse("<LicenseData>" + licenseDataElemet + "</LicenseData>");

            var licenseDataElements = licenseDataDoc.Descendants("Product");
            foreach (var productElement in licenseDataElements)
            {
                // Issue type and dates come from the License root and are copied to every product.
                var entries = new Product
                {
                    Type = GetAttributeValue("type", productElement),
                    Name = GetAttributeValue("name", productElement),
                    LicenseCode = GetAttributeValue("licenseCode", productElement),
                    ModuleKeyConstraintValidated = false,
                    ModuleKeyConstraint = GetElementValue("ModuleKeyConstraint", productElement),
                    IssueDateUtc = issueDate,
                    ExpireDateUtc = expireDate,
                    IssueType = issueType
                };

                foreach (var keyElement in productElement.Elements("Key"))
                {
                    var nameAttribute = keyElement.Attribute("name");
                    if (nameAttribute == null)
                    {
                        throw new InvalidLicenseFormatException("All license entries must have a name");
                    }

                    // Dictionary.Add throws ArgumentException when a product repeats a key name.
                    entries.LicenseEntries.Add(nameAttribute.Value, new LicenseEntry(keyElement));
                }

                this.products.Add(entries);
            }
        }
    }
}
