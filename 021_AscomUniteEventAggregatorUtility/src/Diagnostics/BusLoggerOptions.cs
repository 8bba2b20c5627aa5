/*
 * Settings kept as text; BusLoggerProvider parses them into a GUID and a LogLevel.
 */
namespace Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics
{
	public class BusLoggerOptions
	{
		public string ApplicationIdentifier { get; set; }
		public string Sender { get; set; }
		public string LogLevel { get; set; }
	}
}
