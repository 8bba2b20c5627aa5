/*
 * Builds a new BusLogger for each category from one options snapshot, ignoring categoryName.
 */
using System;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics
{
	[ProviderAlias("Buslogger")]
	public class BusLoggerProvider : ILoggerProvider
	{
		public readonly BusLoggerOptions Options;

		public BusLoggerProvider(IOptions<BusLoggerOptions> options)
		{
			Options = options.Value;
		}

		public ILogger CreateLogger(string categoryName)
		{
			// Throws if ApplicationIdentifier is not a GUID or LogLevel is not a LogLevel name
			// such as Warning.
			return new BusLogger(new Guid(Options.ApplicationIdentifier), Options.Sender, (LogLevel) Enum.Parse(typeof(LogLevel), Options.LogLevel));
		}

		public void Dispose() { }
	}
}
