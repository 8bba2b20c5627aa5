namespace Ascom.Unite.Services
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    using Ascom.Unite.UtilityLibrary.Encryption;

    /// <summary>
    ///     Helper class for creating hash.
    /// </summary>
    public static class HashHelper
    {
        /// <summary>
        /// The generate pkcs 5 hash.
        /// </summary>
        /// <param name="salt">
        /// The salt. 
        /// </param>
        /// <param name="password">
        /// The password. 
        /// </param>
        /// <returns>
        /// The pkcs 5 hash. 
        /// </returns>
        public static byte[] GeneratePkcs5Hash(byte[] salt, string password)
        {
            // The iteration count and the 32-byte output length are part of every stored hash.
            // Changing either makes existing hashes stop verifying.
            var rfc2898 = new Rfc2898DeriveBytes(password, salt, 1337);
            return rfc2898.GetBytes(32);
        }

        /// <summary>
        /// The random string.
        /// </summary>
        /// <param name="size">
        /// The size. 
        /// </param>
        /// <returns>
        /// The random string. 
        /// </returns>
        public static string RandomString(int size, string prefix = null)
        {
            // A null prefix starts an empty builder. The result length is the prefix length plus
            // size, so the prefix is not counted in size.
            var builder = new StringBuilder(prefix);
            using (var random = new RNGCryptoServiceProvider())
            {
                var buffer = new byte[1];
                int i;
                for (i = 0; i < size; i++)
                {
                    random.GetBytes(buffer);
                    // Maps each random byte to an uppercase letter: 65 is 'A', so byte 200 gives
                    // 200 % 26 = 18, which is 'S'.
                    char ch = Convert.ToChar(65 + (buffer[0] % 26));
                    builder.Append(ch);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Generates a Crypt3 hash of the password with the given salt.
        /// </summary>
        /// <param name="salt">The salt.</param>
        /// <param name="password">The password to be hashed.</param>
        /// <returns>The Crypt3 hash.</returns>
        public static string GenerateCrypt3Hash(string salt, string password)
        {
            return UnixCrypt.Crypt(salt, password);
        }

        /// <summary>
        /// The generate pkcs5 hash old.
        /// </summary>
        /// <param name="salt">The salt</param>
        /// <param name="password">The password</param>
        /// <returns>Pkcs 5 hash</returns>
        /// <remarks>Keep problematic PasswordDeriveBytes class only for old passwords' verification. Do not use in any new code!.</remarks>
        [Obsolete("Uses deprecated class PasswordDeriveBytes.")]
        public static byte[] GeneratePkcs5HashOld(byte[] salt, string password)
        {
            // The password is encoded as UTF-16 (Encoding.Unicode). Old hashes can only be
            // reproduced by feeding these same bytes with the same iteration count.
            var derive = new PasswordDeriveBytes(Encoding.Unicode.GetBytes(password), salt);
            derive.IterationCount = 1337;

            var provider = new TripleDESCryptoServiceProvider();
            // Asks for 192 bits, so 24 bytes come back, the TripleDES key size.
            return derive.CryptDeriveKey("TripleDES", "SHA1", 192, provider.IV);
        }

        /// <summary>
        /// The create random salt.
        /// </summary>
        /// <param name="length">
        /// The length. 
        /// </param>
        /// <returns>
        /// The create random salt. 
        /// </returns>
        public static byte[] CreateRandomSalt(int length)
        {
            // Create a buffer
            var randBytes = length >= 1 ? new byte[length] : new byte[1];

            // Create a new RNGCryptoServiceProvider.
            var rand = new RNGCryptoServiceProvider();

            // Fill the buffer with random bytes.
            rand.GetBytes(randBytes);

            // return the bytes.
            return randBytes;
        }

        /// <summary>
        /// The byte array to string old.
        /// </summary>
        /// <param name="ba">
        /// The ba. 
        /// </param>
        /// <returns>
        /// The byte array to string old. 
        /// </returns>
        [Obsolete("Cannot be round-tripped reliably; Use ByteArrayToString instead.")]
        public static string ByteArrayToStringOld(byte[] ba)
        {
            // Gives uppercase hex with no separators, e.g. { 0x0A, 0xFF } becomes "0AFF".
            return BitConverter.ToString(ba).Replace("-", string.Empty);
        }

        /// <summary>
        /// Converts a byte array to string. Is backward compatible with the id created by method ByteArrayToStringOld
        /// </summary>
        /// <param name="bytes">
        /// The bytes.
        /// </param>
        /// <returns>
        /// The byte array to string.
        /// </returns>
        public static string ByteArrayToString(byte[] bytes)
        {
            // Base64, so { 0x0A, 0xFF } becomes "Cv8=". StringToByteArray is the inverse.
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Converts a string to a byte array.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static byte[] StringToByteArray(string text)
        {
            // Throws FormatException for text that is not valid Base64, including hex produced by
            // ByteArrayToStringOld.
            return Convert.FromBase64String(text);
        }

        /// <summary>
        /// Encrypts the sip password with the given key and IV
        /// </summary>
        /// <param name="plainText">The password.</param>
        /// <param name="key">The key</param>
        /// <param name="iv">The IV</param>
        /// <returns></returns>
        public static byte[] EncryptSipPassword(string plainText, byte[] key, byte[] iv)
        {
            // An empty string is rejected like null, both with ArgumentNullException.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException("plainText");
            }

            using (var rijAlg = new RijndaelManaged())
            {
                using (var ms = new MemoryStream())
                {
                    rijAlg.Key = key;
                    // The caller supplies the IV, and the same IV is written to the front of the
                    // output so decryption can recover it.
                    rijAlg.IV = iv; // Disabling generation of new IV, due to storage in db
                    rijAlg.KeySize = 256;
                    rijAlg.Mode = CipherMode.CBC;
                    rijAlg.Padding = PaddingMode.PKCS7;

                    // The output layout is the 16-byte IV followed by the ciphertext, which
                    // DecryptSipPassword expects. The IV goes straight to the MemoryStream before
                    // the CryptoStream wraps it, so it stays in the clear.
                    ms.Write(rijAlg.IV, 0, 16);

                    var encryptor = rijAlg.CreateEncryptor(key, iv);
                    using (var csEncrypt = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    {
                        using (var swEncrypt = new StreamWriter(csEncrypt, Encoding.UTF8))
                        {
                            swEncrypt.Write(plainText);
                        }

                        // Read only after the writer is disposed, because disposing it also
                        // disposes the CryptoStream and writes the final padded block.
                        // MemoryStream.ToArray still works after the stream is closed.
                        return ms.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Expects Base64 of IV plus ciphertext. Null or empty input is returned unchanged, and
        /// input that decodes to fewer than 16 bytes makes Array.Copy throw.
        /// </summary>
        internal static string DecryptSipPassword(string sipPassword, byte[] key)
        {
            if (sipPassword == null || sipPassword.Length <= 0)
            {
                return sipPassword;
            }

            string plaintext;
            var sipPasswordBytes = StringToByteArray(sipPassword);
            var iv = new byte[16]; // First 16 bytes is IV stored

            Array.Copy(sipPasswordBytes, iv, 16);

            using (var rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = key;
                rijAlg.IV = iv;
                rijAlg.KeySize = 256;
                rijAlg.Mode = CipherMode.CBC;
                rijAlg.Padding = PaddingMode.PKCS7;

                var decryptor = rijAlg.CreateDecryptor(key, iv);

                // Create the streams used for decryption 
                using (var msDecrypt = new MemoryStream(sipPasswordBytes, 16, sipPasswordBytes.Length - 16))
                {
                    // Decryption reads only the bytes after the 16-byte IV.
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        // StreamReader defaults to UTF-8 and strips the byte-order mark that the
                        // UTF-8 StreamWriter in EncryptSipPassword writes.
                        using (var srDecrypt = new StreamReader(csDecrypt))
                        {
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }

            return plaintext;
        }
    }
}
