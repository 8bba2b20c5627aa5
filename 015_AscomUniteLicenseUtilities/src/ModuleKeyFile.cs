/*
 * Checks a module key file: it parses the XML, reads Customer and ModuleKey from the SerialData
 * text, and verifies the Signature over that text. SignatureVersion 5 selects an 8-byte XOR
 * checksum compared as hex. Any other version, or none, uses the RSA check in LicenseDocument.
 * Every error is caught and reported as false.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Ascom.Unite.License.Utilities.Models;

namespace Ascom.Unite.License.Utilities
{
    internal sealed class ModuleKeyFile
    {
        internal static bool ParseAndValidateModuleKeyFile(string moduleKeyFile, out ModuleKeyFileDataModel moduleKeyFileData)
        {
            // The out value is always set, but on a false result it may hold only the fields read
            // before the failure.
            moduleKeyFileData = new ModuleKeyFileDataModel();
            try
            {
                var doc = XDocument.Parse(moduleKeyFile);

                var sigVersion = doc.Descendants("SignatureVersion");
                var isKeyAppSignature = sigVersion.Any() && sigVersion.Single().Value == "5";

                var serialData = doc.Descendants("SerialData").Single().Value;
                var signatureBase64 = doc.Descendants("Signature").Single().Value;

                // SerialData text may hold several elements side by side, so it is wrapped in one
                // root before parsing.
                var serialDataDoc = XDocument.Parse("<root>" + serialData + "</root>");
                moduleKeyFileData.Customer = serialDataDoc.Descendants("Customer").Single().Value;
                moduleKeyFileData.ModuleKey = serialDataDoc.Descendants("ModuleKey").Single().Value;

                if (isKeyAppSignature)
                {
                    var signature = GenerateKeyAppXmlSignature(Encoding.UTF8.GetBytes(serialData));
                    // The comparison ignores case, so upper-case hex in the file matches the
                    // lower-case output.
                    return signatureBase64.Equals(signature, StringComparison.InvariantCultureIgnoreCase);
                }
                else
                {
                    return ValidateRsaSignature(serialData, signatureBase64);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool ValidateRsaSignature(string serialData, string signatureBase64)
        {
            try
            {
                var payload = Encoding.UTF8.GetBytes(serialData);
                var signature = System.Convert.FromBase64String(signatureBase64);

                return LicenseDocument.ValidateSignature(payload, signature);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// XORs the secret bytes from index 42 onward, and then every data byte, into 8 bytes at
        /// position index mod 8. It writes the result as 16 lower-case hex digits. For example,
        /// data bytes 0 and 8 both land in hash[0].
        /// </summary>
        private static string GenerateKeyAppXmlSignature(byte[] data)
        {
            var secret = Encoding.UTF8.GetBytes("KEY_APP_SIGNATURE_SECRET_PLACEHOLDER");

            var hash = new byte[8];
            var result = new StringBuilder();

            for (int i = 0; i < hash.Length; i++)
            {
                hash[i] = 0x00;
            }

            for (int i = 42; i < secret.Length; i++)
            {
                hash[i % 8] ^= secret[i];
            }

            for (int i = 0; i < data.Length; i++)
            {
                hash[i % 8] ^= data[i];
            }

            foreach (var b in hash)
            {
                result.AppendFormat("{0:x2}", b);
            }

            return result.ToString();
        }
    }
}
