/*
 * Base for USD envelopes. Parse reads the element's "type" attribute to create a UsdRequest or
 * UsdResponse, then fills it through UspDataUtils.ParseProperties. ToString serializes through the
 * subclass's ToXml. NewRefId and NewLogId draw fresh random IDs from 62 letters and digits, using
 * rejection sampling over cryptographic random bytes so each character is equally likely.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace Ascom.Unite.ServiceApplicationProtocol
{
	public abstract class Usd
	{
		public abstract void ToXml(XContainer startNode);

		#region Public Methods

		public static Usd Parse(string value)
		{
			return Parse(XDocument.Parse(value).Root);
		}

		public static Usd Parse(XElement element)
		{
			Usd usd = CreateUsdInstance(element);
			UspDataUtils.ParseProperties(element, usd);
			return usd;
		}

		public override string ToString()
		{
			XDocument usdDocument = new XDocument();
			ToXml(usdDocument);
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (StreamWriter streamWriter = new StreamWriter(memoryStream, new UTF8Encoding(false)))
				{
					usdDocument.Save(streamWriter, SaveOptions.None);
				}
				return Encoding.UTF8.GetString(memoryStream.ToArray());
			}
		}

		internal static Usd CreateUsdInstance(XElement element)
		{
			// A missing type attribute makes .Value throw NullReferenceException. Any value other
			// than "request" or "response" throws ArgumentException.
			string type = element.Attribute("type").Value;
			switch (type)
			{
				case "request":
					return new UsdRequest();
				case "response":
					return new UsdResponse();
				default:
					throw new ArgumentException();
			}
		}


		/// <summary>
		/// Each read returns a new 20-character ID; NewLogId gives 19 characters. These match the
		/// RefId and LogId MaxLength limits in UsdRequest.
		/// </summary>
		public static string NewRefId
		{
			get { return GenerateRefId(20); }
		}

		public static string NewLogId
		{
			get { return GenerateRefId(19); }
		}

		private static string GenerateRefId(int length)
		{
			const string allowedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			return RandomString(length, allowedChars);
		}

		private static string RandomString(int length, string allowedChars)
		{
			if (length < 0) throw new ArgumentOutOfRangeException(nameof(length), "length cannot be less than zero.");
			if (string.IsNullOrEmpty(allowedChars)) throw new ArgumentException("allowedChars may not be empty.");

			// One byte has 256 values, so at most 256 distinct characters can be picked from a
			// byte; the check below enforces this. The HashSet removes duplicate characters first.
			const int byteSize = 0x100;
			var allowedCharSet = new HashSet<char>(allowedChars).ToArray();
			if (byteSize < allowedCharSet.Length) throw new ArgumentException($"allowedChars may contain no more than {byteSize} characters.");

			using (var rng = RandomNumberGenerator.Create())
			{
				var result = new StringBuilder();
				var buffer = new byte[128];
				while (result.Length < length)
				{
					rng.GetBytes(buffer);
					for (var i = 0; i < buffer.Length && result.Length < length; ++i)
					{

						// Divide the byte into allowedCharSet-sized groups. If the
						// random value falls into the last group and the last group is
						// too small to choose from the entire allowedCharSet, ignore
						// the value in order to avoid biasing the result.
						var outOfRangeStart = byteSize - (byteSize % allowedCharSet.Length);
						// With 62 characters, 256 % 62 = 8, so outOfRangeStart is 248. Bytes 248
						// to 255 are skipped, and each character gets exactly 4 of the 248 values
						// left. When a 128-byte batch yields too few characters, the while loop
						// draws more bytes.
						if (outOfRangeStart <= buffer[i]) continue;
						result.Append(allowedCharSet[buffer[i] % allowedCharSet.Length]);
					}
				}
				return result.ToString();
			}
		}

		#endregion
	}
}
