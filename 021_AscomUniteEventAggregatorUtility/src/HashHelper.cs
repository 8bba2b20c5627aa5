using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Ascom.Unite.UtilityLibrary.Encryption;

namespace Ascom.Unite.EventAggregator.UtilityLibrary
{
	/// <summary>
	/// Methods relating to security related procedures such as password hashing/encryption.
	/// </summary>
	public static class HashHelper
	{
		/// <summary>
		/// Generates a hash based on a specified password'salt and an algorithm of the supported hash functions.
		/// </summary>
		/// <param name="salt">Salt used when hashing the password.</param>
		/// <param name="password">Password to be hashed.</param>
		/// <param name="hashType">Type of hash function to apply.</param>
		/// <returns>The hash generated from the password and salt.</returns>
		public static byte[] GenerateHash(byte[] salt, string password, HashType hashType)
		{
			// This derives 32 bytes with Rfc2898DeriveBytes, which uses HMAC-SHA1 by default, over
			// 1337 iterations. Changing the salt, the iteration count or the length changes every
			// stored hash.
			if (hashType == HashType.PKCS5)
			{
				// https://en.wikipedia.org/wiki/PBKDF2
				var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 1337);
				return pbkdf2.GetBytes(32);
			}

			if (hashType == HashType.SHA256)
			{
				// This branch uses the same derivation, so it produces the same bytes as PKCS5 for
				// the same inputs.
				var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 1337);
				return pbkdf2.GetBytes(32);
			}

			throw new NotSupportedException("Unsupported hash type");
		}

		/// <summary>
		/// Generates a random string of upper-case letters with an optional prefix.
		/// </summary>
		/// <param name="size">Length of the string.</param>
		/// <param name="prefix">Any prefix which must be a part of the string.</param>
		/// <returns>Randomized string.</returns>
		public static string RandomString(int size, string prefix = null)
		{
			// A null prefix starts the string empty; the result length is the prefix length plus
			// size.
			var builder = new StringBuilder(prefix);
			using (var random = new RNGCryptoServiceProvider())
			{
				var buffer = new byte[4];
				for (int i = 0; i < size; i++)
				{
					random.GetBytes(buffer);
					// A random 32-bit value mod 26, plus 65, gives 'A' to 'Z'; for example, 27
					// gives 1, which is 'B'.
					builder.Append(Convert.ToChar((BitConverter.ToUInt32(buffer, 0) % 26) + 65));
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Generates a Crypt3 hash from a password and salt.
		/// </summary>
		/// <param name="salt">Salt used when hashing the password.</param>
		/// <param name="password">Password to be hashed.</param>
		/// <returns></returns>
		public static string GenerateCrypt3Hash(string salt, string password)
		{
			return UnixCrypt.Crypt(salt, password);
		}

		/// <summary>
		/// Generates PKCS5 Hash using Ecnription and Derivation Bytes.
		/// </summary>
		/// <param name="salt">Salt used when hashing the password.</param>
		/// <param name="password">Password to be hashed.</param>
		/// <returns>PKCS5 hash generated from the password and salt.</returns>
		[Obsolete("Uses deprecated class PasswordDeriveBytes.")]
		public static byte[] GeneratePkcs5HashOld(byte[] salt, string password)
		{
			// The output depends on the UTF-16 encoding of the password, the 1337 iterations and
			// SHA1, and it yields a 192-bit TripleDES key.
			var pdb = new PasswordDeriveBytes(Encoding.Unicode.GetBytes(password), salt)
			{
				IterationCount = 1337
			};
			var tdes = new TripleDESCryptoServiceProvider();
			return pdb.CryptDeriveKey("TripleDES", "SHA1", 192, tdes.IV);
		}

		/// <summary>
		/// Creates a random salt for hashing/encryption.
		/// </summary>
		/// <param name="length">Length of the salt.</param>
		/// <returns>Random salt.</returns>
		public static byte[] CreateRandomSalt(int length)
		{
			// A length below 1 still yields one random byte.
			var salt = length < 1 ? new byte[1] : new byte[length];
			var random = new RNGCryptoServiceProvider();
			random.GetBytes(salt);
			return salt;
		}

		/// <summary>
		/// Converts a byte array to a <see cref="string"/>.
		/// </summary>
		/// <param name="ba">Array of bytes.</param>
		/// <returns><see cref="string"/> from byte array.</returns>
		[Obsolete("Cannot be round-tripped reliably; Use ByteArrayToString instead.")]
		public static string ByteArrayToStringOld(byte[] ba)
		{
			// This yields uppercase hex without separators; for example, { 0x0A, 0xFF } gives
			// "0AFF".
			return BitConverter.ToString(ba).Replace("-", string.Empty);
		}

		/// <summary>
		/// Converts a byte array to a <see cref="string"/>.
		/// </summary>
		/// <param name="bytes">Array of bytes.</param>
		/// <returns><see cref="string"/> from byte array.</returns>
		public static string ByteArrayToString(byte[] bytes)
		{
			// Base64 is reversed by StringToByteArray.
			return Convert.ToBase64String(bytes);
		}

		/// <summary>
		/// Converts a <see cref="string"/> to a byte array.
		/// </summary>
		/// <param name="text"><see cref="string"/> to convert.</param>
		/// <returns>Array of bytes from the <see cref="string"/>.</returns>
		public static byte[] StringToByteArray(string text)
		{
			return Convert.FromBase64String(text);
		}

		/// <summary>
		/// Encryption of a password.
		/// </summary>
		/// <param name="plainText">Text to encrypt.</param>
		/// <param name="key">Key to use when encrypting.</param>
		/// <param name="iv">Value to use when encrypting.</param>
		/// <returns>Encrypted password.</returns>
		public static byte[] EncryptSipPassword(string plainText, byte[] key, byte[] iv)
		{
			// An empty string throws ArgumentNullException as well.
			if (plainText == null || plainText.Length <= 0)
			{
				throw new ArgumentNullException("plainText");
			}

			byte[] encrypted;

			using (var aesAlg = new RijndaelManaged())
			{
				using (var msEncrypt = new MemoryStream())
				{
					aesAlg.Key = key;
					aesAlg.IV = iv;
					aesAlg.KeySize = 256;
					aesAlg.Mode = CipherMode.CBC;
					aesAlg.Padding = PaddingMode.PKCS7;

					// The 16-byte IV is stored in clear ahead of the ciphertext, and
					// DecryptSipPassword reads it back from there. A 5-character text fills one
					// 16-byte block, giving 32 bytes in total.
					msEncrypt.Write(aesAlg.IV, 0, 16);

					// The key and IV passed here are the ones used for encryption. The key must be
					// 16, 24 or 32 bytes long and the IV 16 bytes.
					var encryptor = aesAlg.CreateEncryptor(key, iv);

					using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					using (var swEncrypt = new StreamWriter(csEncrypt, Encoding.UTF8))
					{
						swEncrypt.Write(plainText);
					}

					// This runs only after the CryptoStream is disposed, because disposing it
					// writes the final padded block.
					encrypted = msEncrypt.ToArray();
				}
			}

			return encrypted;
		}

		/// <summary>
		/// Decryption of a password.
		/// </summary>
		/// <param name="sipPassword">Encrypted password to decrypt.</param>
		/// <param name="key">Key to use when decrypting.</param>
		/// <returns></returns>
		internal static string DecryptSipPassword(string sipPassword, byte[] key)
		{
			// Null or empty input is returned unchanged.
			if (sipPassword == null || sipPassword.Length <= 0)
			{
				return sipPassword;
			}

			string plainText;
			// The input must be Base64 of IV followed by ciphertext, as produced by
			// EncryptSipPassword and ByteArrayToString. Data shorter than 16 bytes throws in
			// Array.Copy.
			var cipherTextBytes = StringToByteArray(sipPassword);
			var ivData = new byte[16];
			Array.Copy(cipherTextBytes, ivData, 16);

			using (var aesAlg = new RijndaelManaged())
			{
				aesAlg.Key = key;
				aesAlg.IV = ivData;
				aesAlg.KeySize = 256;
				aesAlg.Mode = CipherMode.CBC;
				aesAlg.Padding = PaddingMode.PKCS7;

				var decryptor = aesAlg.CreateDecryptor(key, ivData);

				using (var msDecrypt = new MemoryStream(cipherTextBytes, 16, cipherTextBytes.Length - 16))
				using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
				using (var srDecrypt = new StreamReader(csDecrypt))
				{
					plainText = srDecrypt.ReadToEnd();
				}
			}

			return plainText;
		}
	}

	/// <summary>
	/// Both values select the same derivation in GenerateHash.
	/// </summary>
	public enum HashType
	{
		PKCS5,
		SHA256
	}
}
