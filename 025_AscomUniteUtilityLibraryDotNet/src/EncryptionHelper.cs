/*
 * Encrypts a string to bytes and decrypts it back with AES, using a key and IV supplied by the
 * caller. Both methods chain a MemoryStream, a CryptoStream and a text writer or reader. A string
 * survives the round trip only when both calls get the same key and vector.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Ascom.Unite.UtilityLibrary.DotNet
{
    public class EncryptionHelper
    {
        public static byte[] EncryptStringToBytes(string plainText, byte[] key, byte[] vector)
        {
            // Both null and empty text are rejected with ArgumentNullException.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }

            byte[] encrypted;
            using (var aesAlg = new AesCryptoServiceProvider())
            {
                // The key must be a valid AES size (16, 24 or 32 bytes) and the IV 16 bytes, or
                // these setters throw.
                aesAlg.Key = key;
                aesAlg.IV = vector;

                var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (var msEncrypt = new MemoryStream())
                {
                    using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer flushes it and closes the CryptoStream, which
                        // writes the final padded block. The array must therefore be taken after
                        // this block ends, or the last block would be missing.
                        using (var swEncrypt = new StreamWriter(csEncrypt))
                        {
                            swEncrypt.Write(plainText);
                        }
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            return encrypted;
        }

        public static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] vector)
        {
            if (cipherText == null || cipherText.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }

            string plaintext;
            using (var aesAlg = new AesCryptoServiceProvider())
            {
                aesAlg.Key = key;
                aesAlg.IV = vector;

                var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                using (var memoryStream = new MemoryStream(cipherText))
                {
                    using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        using (var streamReader = new StreamReader(cryptoStream))
                        {
                            // A wrong key, IV or damaged input can make the final padding check
                            // throw a CryptographicException here.
                            plaintext = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }
    }
}
