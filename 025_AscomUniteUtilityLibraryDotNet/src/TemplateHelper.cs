/*
 * Signs XML and checks such signatures. SignContent wraps the content in a Content element and
 * adds a Signature element, and the two are returned inside SignedContent. The signature is the
 * SHA-256 hash of the Content element's serialized text, written as lowercase hex, AES-encrypted
 * with the class's fixed key and vector through EncryptionHelper, and Base64-encoded.
 * ValidateSignature recomputes this for the received Content and compares the text. Fixed key and
 * vector give the same output for the same input, so the check only works if Content serializes to
 * identical text on both sides. GetValidContent combines validation with extracting the single
 * child of Content.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Ascom.Unite.UtilityLibrary.DotNet
{
    /// <summary>
    /// Class for handling digital signing of generic XML used for templates.
    /// </summary>
    public class TemplateHelper
    {
        ////Key and vector used to encrypt the hashed string
        private static readonly byte[] Key = new byte[]
                                         {
                                             0x00, 0x00, 0x00, 0x00,
                                             0x00, 0x00, 0x00, 0x00,
                                             0x00, 0x00, 0x00, 0x00,
                                             0x00, 0x00, 0x00, 0x00,
                                             0x00, 0x00, 0x00, 0x00,
                                             0x00, 0x00, 0x00, 0x00,
                                             0x00, 0x00, 0x00, 0x00,
                                             0x00, 0x00, 0x00, 0x00,
                                         };

        /// <summary>
        /// Used as the AES IV together with Key. Changing either makes every signature produced
        /// before the change fail validation.
        /// </summary>
        private static readonly byte[] Vector = new byte[]
                                         {
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                             0x00,
                                         };

        /// <summary>
        /// Gets the validated content from and xml given from a web service call
        /// </summary>
        /// <param name="xml">the given xml from the ws call</param>
        /// <returns>the validated content</returns>
        public static XElement GetValidContent(XElement xml)
        {
            // First throws InvalidOperationException when neither xml nor any descendant is named
            // SignedContent.
            var signedContent = xml.DescendantsAndSelf("SignedContent").First();

            // validating the content by hash and signature
            if (ValidateSignature(signedContent))
            {
                // selecting returned content
                var content = signedContent.DescendantsAndSelf("Content").First();

                // Single throws unless Content has exactly one child element.
                if (content != null)
                {
                    // first element is what we want (we did validate with a typed signed hash)
                    return content.Elements().Single();
                }
            }

            // If the content is not valid return null - we're not interested
            return null;
        }

        /// <summary>
        /// Only a direct child named ExtensionData is returned. A null input or a missing child
        /// gives null.
        /// </summary>
        public static XElement GetExtensionData(XElement allContent)
        {
            if (allContent != null)
            {
                var extensionData = allContent.Element("ExtensionData");
                if (extensionData != null)
                {
                    // It is what we want!
                    return extensionData;
                }
            }

            return null;
        }

        public static XElement GetSignedContent(XElement xml)
        {
            return xml.DescendantsAndSelf("SignedContent").First();
        }

        /// <summary>
        /// Unlike GetValidContent, this checks no signature and finds Content only as a direct
        /// child of SignedContent. Single throws unless it has exactly one child.
        /// </summary>
        public static XElement GetContent(XElement xml)
        {
            var content = xml.DescendantsAndSelf("SignedContent").First().Element("Content");
            if (content != null)
            {
                return content.Elements().Single();
            }
            return null;
        }

        /// <summary>
        /// Accepts the SignedContent element itself or any ancestor, and uses the first
        /// SignedContent in document order. A missing Signature or Content child means invalid
        /// rather than an exception.
        /// </summary>
        public static bool ValidateSignature(XElement xml)
        {
            var sc = xml.DescendantsAndSelf("SignedContent").First();
            var signature = sc.Element("Signature");
            var content = sc.Element("Content");

            if (signature == null || content == null)
            {
                return false;
            }

            return signature.Value == GetSignature(content).Value;
        }

        /// <summary>
        /// The signature is computed over the wrapping Content element, the same element
        /// ValidateSignature later finds, so ValidateSignature(SignContent(x)) is true.
        /// </summary>
        public static XElement SignContent(XElement content)
        {
            var element = new XElement("Content", content);
            var sign = GetSignature(element);
            return new XElement("SignedContent", element, sign);
        }

        private static XElement GetSignature(XElement xelement)
        {
            var encryptedHash = GetEncryptedHash(xelement);
            return new XElement("Signature", encryptedHash);
        }

        private static string GetEncryptedHash(XElement xelement)
        {
            // The hex text of the hash is what gets encrypted, not the raw hash bytes.
            var encryptString = GetHash(xelement.ToString());
            var encryptedHash = EncryptionHelper.EncryptStringToBytes(encryptString, Key, Vector);
            var encryptedString = Encoding.UTF8.GetString(encryptedHash);
            // Example: 64 hex characters become 64 UTF-8 bytes. PKCS7 padding adds a full 16-byte
            // block, giving 80 bytes and 108 Base64 characters.
            return Convert.ToBase64String(encryptedHash);
        }

        private static string GetHash(string toHash)
        {
            var sha256 = new SHA256CryptoServiceProvider();
            var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(toHash));

            string hashString = string.Empty;
            foreach (var x in hash)
            {
                // Each of the 32 hash bytes becomes two lowercase hex digits, for example 0x0A
                // gives "0a", making a 64-character string.
                hashString += string.Format("{0:x2}", x);
            }
            return hashString;
        }
    }
}
