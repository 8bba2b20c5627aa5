/*
 * Wraps one message as a USD envelope and an optional USP payload under a "unite" root element.
 * Parse and TryParse read XML text into both parts, treating a missing USP element as a null Usp.
 * ToString writes the root with version "2.3", then the USD, then the USP if present. Usd must be
 * set before ToString, since ConvertToXml calls Usd.ToXml unconditionally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
namespace Ascom.Unite.ServiceApplicationProtocol
{
	public class UniteMessage
	{
		#region Public Properties

		public Usd Usd { get; set; }
		public Usp Usp { get; set; }

		#endregion

		#region Public Methods

		public override string ToString()
		{
			return GetAsXmlString();
		}

		#endregion

		internal string GetAsXmlString()
		{
			XDocument uniteDocument = new XDocument();
			ConvertToXml(uniteDocument);
			using(MemoryStream memoryStream = new MemoryStream())
			{
				// UTF8Encoding(false) writes no byte-order mark, so the decoded string does not
				// begin with U+FEFF. The writer must be disposed first so it flushes into the
				// stream. MemoryStream.ToArray still works after disposal.
				using (StreamWriter streamWriter = new StreamWriter(memoryStream, new UTF8Encoding(false)))
				{
					uniteDocument.Save(streamWriter, SaveOptions.None);
				}
				return Encoding.UTF8.GetString(memoryStream.ToArray());
			}
		}

		public static UniteMessage Parse(string value)
		{
			UniteMessage uniteMessage = new UniteMessage();
			uniteMessage.ConvertFromUsp(value);
			return uniteMessage;
		}

		/// <summary>
		/// Never throws for bad input. On failure, um is still the instance whose conversion
		/// stopped partway, so Usd may already be set.
		/// </summary>
		public static bool TryParse(string value, out UniteMessage um, out Exception e)
		{
			UniteMessage uniteMessage = new UniteMessage();

			try
			{
				uniteMessage.ConvertFromUsp(value);

			}
			catch (Exception exception)
			{
				e = exception;
				um = uniteMessage;
				return false;
			}
			e = null;
			um = uniteMessage;
			return true;
		}

		#region Private Methods

		private void ConvertFromUsp(string value)
		{
			var document = XDocument.Parse(value);
			ConvertFromXml(document.Root);
		}

		#endregion

		#region Internal Methods

		internal void ConvertFromXml(XElement startElement)
		{
			XElement usdRootElement = startElement.Element("USD");
			Usd = Usd.Parse(usdRootElement);

			XElement uspRootElement = startElement.Element("USP");
			// A message without a USP element is valid and leaves Usp null rather than throwing.
			if (uspRootElement == null)
			{
				Usp = null;
				return;
			}
			Usp = Usp.Parse(uspRootElement);
		}

		internal void ConvertToXml(XContainer startElement)
		{
			XElement root = new XElement("unite");
			startElement.Add(root);
			root.SetAttributeValue("version", "2.3");

			Usd.ToXml(root);
			if (Usp != null)
			{
				Usp.ToXml(root);
			}
		}

		#endregion
	}
}
