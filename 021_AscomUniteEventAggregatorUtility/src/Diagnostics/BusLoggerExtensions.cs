/*
 * Registers BusLoggerProvider as a singleton logger provider and binds BusLoggerOptions through
 * the given delegate.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;

namespace Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics
{
	public static class BusLoggerExtensions
	{
		public static ILoggingBuilder AddBusLogger(
			this ILoggingBuilder builder, Action<BusLoggerOptions> configure)
		{
			builder.Services.AddSingleton<ILoggerProvider, BusLoggerProvider>();
			
			builder.Services.Configure(configure);

			return builder;
		}
		
	}
}
