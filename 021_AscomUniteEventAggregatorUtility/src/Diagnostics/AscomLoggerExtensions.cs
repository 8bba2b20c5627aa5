/*
 * Extension methods that wrap log text in a Title / Category / Message layout with a fixed
 * category, and that turn an exception into message text before logging it at Error level.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Ascom.Unite.UtilityLibrary.Extensions;
using Microsoft.Extensions.Logging;

namespace Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics
{
	public static class AscomLoggerExtensions
	{
		private static readonly string category = "Service information";

		public static void LogErrorEx(
			this ILogger logger,
			string title,
			Exception e)
		{
			logger.LogEx(LogLevel.Error, title, FormatExceptionMessage(e));
		}

		public static void LogErrorEx(
			this ILogger logger,
			string title,
			string additionalInformation,
			Exception e)
		{
			logger.LogEx(LogLevel.Error, title, FormatExceptionMessage(e, true, additionalInformation));
		}

		public static void LogEx(
			this ILogger logger,
			LogLevel logLevel,
			string title,
			string message)
		{
			logger.Log(logLevel,
				$"Title: {title}{Environment.NewLine}" + $"Category: {category}{Environment.NewLine}" +
				$"Message: {Environment.NewLine}{message}");
		}

		/// <summary>
		/// Joins the optional extra text, the exception's messages, the current call stack and the
		/// exception's own text, with blank lines between them.
		/// </summary>
		private static string FormatExceptionMessage(Exception exception,
			bool includeStackTrace = true, string additionalInfo = null)
		{
			StringBuilder sb = new StringBuilder();

			if (!string.IsNullOrWhiteSpace(additionalInfo))
			{
				sb.AppendLine(additionalInfo);
				sb.AppendLine();
			}

			sb.AppendLine(exception.GetAllMessages());

			if (includeStackTrace)
			{
				sb.AppendLine();
				// Captures the stack of the logging call, with file and line data where available,
				// rather than the exception's own trace.
				sb.AppendLine(new StackTrace(true).ToString());
			}

			sb.AppendLine();
			sb.Append(exception);

			return sb.ToString();
		}
	}
}
