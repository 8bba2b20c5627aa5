/*
 * Sends log entries as UTF-8 UDP datagrams to port 514 of an address read from the local machine
 * registry. Entries are dropped when below the configured level or, when an application identifier
 * is set, when the registry does not list that application and category. The address and the
 * application/category map live in static fields shared by every instance and are re-read at most
 * every 30 seconds. Log formats and chunks the text, and LogToBuslogger resolves the address,
 * filters and sends. Registry and send failures go to the Windows event log instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace Ascom.Unite.EventAggregator.UtilityLibrary.Diagnostics
{
	public class BusLogger : ILogger
	{
		/// <summary>
		/// Category id sent with every entry; with id 0 the filter only needs the application to
		/// list at least one category.
		/// </summary>
		private const int ServiceStatusCategory = 0;
		/// <summary>
		/// Longest message text, in characters, that Log sends in one piece before splitting it.
		/// </summary>
		private const int MaxChars = 65000;
		
		private const string BusLoggerIpRegistryKey = "BusLoggerIp";

		// Wait max 30 seconds before reading busLogger registry again, i.e. the buslogger may have deactivated or activated logging
		private const int ReadBusLoggerMaxWaitingTimeInSeconds = 30;

		/// <summary>
		/// MinValue makes the first call read the registry at once.
		/// </summary>
		private static DateTime busLoggerRegistryLastReadTime = DateTime.MinValue;
		private static DateTime busLoggerRegistryApplicationsAndCategoriesLastReadTime = DateTime.MinValue;
		private static string busLoggerIp;
		private static object busLoggerIpLoaderLockObj = new object();
		/// <summary>
		/// Maps each application GUID to its allowed category ids, and is replaced as a whole when
		/// the registry content changes.
		/// </summary>
		private static Dictionary<Guid, List<int>> applicationsAndCategories = new Dictionary<Guid, List<int>>();

		
		private readonly Guid applicationIdentifier;
		private readonly string sender;
		private readonly LogLevel logLevel;

		public BusLogger(Guid applicationIdentifier, string sender, LogLevel logLevel)
		{
			this.logLevel = logLevel;
			this.applicationIdentifier = applicationIdentifier;
			this.sender = sender;
		}

		public IDisposable BeginScope<TState>(TState state)
		{
			return null;
		}

		public bool IsEnabled(LogLevel logLevel)
		{
			// The configured level is the minimum, so with Warning configured Information is
			// dropped and Error passes.
			return this.logLevel <= logLevel;
		}

		public void Log<TState>(
			LogLevel logLevel,
			EventId eventId,
			TState state,
			Exception exception,
			Func<TState, Exception, string> formatter)
		{
			// Local conversion method
			Level ToLevel(LogLevel l)
			{
				// Trace, Debug and None all fall through to Level.Debug.
				switch (l)
				{
					case LogLevel.Critical:
						return Level.Critical;
					case LogLevel.Error:
						return Level.Error;
					case LogLevel.Warning:
						return Level.Warning;
					case LogLevel.Information:
						return Level.Information;
					default:
						return Level.Debug;
				}
			}

			if (!IsEnabled(logLevel))
			{
				return;
			}

			var originalString = formatter.Invoke(state, exception);

			// For example, 130001 characters give 130001 / 65000 = 2 chunks plus 1 for the
			// remainder, so 3 chunks with the last holding one character. Each chunk is prefixed
			// with a shared GUID and 1/3, 2/3 or 3/3 so the parts can be matched up.
			if (originalString.Length > MaxChars)
			{
				// Split logging into chunks
				var chunks = originalString.Length / MaxChars + (originalString.Length % MaxChars > 0 ? 1 : 0);
				string guidString = Guid.NewGuid().ToString();
				foreach (int chunkIndex in Enumerable.Range(0, chunks))
				{
					var chunkString = $"{guidString} {chunkIndex + 1}/{chunks}:{originalString.Substring(chunkIndex * MaxChars, Math.Min(MaxChars, originalString.Length - chunkIndex * MaxChars))}";
					LogToBuslogger(ToLevel(logLevel), ServiceStatusCategory, chunkString, applicationIdentifier, sender);
				}
			}
			else
			{
				// Log as-is
				LogToBuslogger(ToLevel(logLevel), ServiceStatusCategory, originalString, applicationIdentifier, sender);
			}
		}

		private void LogToBuslogger(Level level, int categoryId, string message, Guid applicationIdentifier, string sender)
		{
			string busLoggerIp = ReadBusloggerIp(sender);
			if (string.IsNullOrEmpty(busLoggerIp))
			{
				return;
			}

			// Guid.Empty skips the registry filter, so every enabled entry is sent.
			if (applicationIdentifier != Guid.Empty)
			{
				if (!CheckApplicationIdentifierAndCategory(sender, applicationIdentifier, categoryId))
				{
					return;
				}
			}

			if (message == null)
			{
				message = string.Empty;
			}

			// Level values are added to 40, so Error (3) gives <43> and Debug (7) gives <47>.
			int prio = 40 + Convert.ToInt32(level);

			byte[] logStringArray = Encoding.UTF8.GetBytes($"<{prio}>{sender} (ThreadId: {Thread.CurrentThread.ManagedThreadId})\t {message}");

			try
			{
				// A new client is created for each datagram and bound to the address and port.
				using (var udpClient = new UdpClient(busLoggerIp, 514))
				{
					udpClient.Send(logStringArray, logStringArray.Length);
				}
			}
			catch (Exception ex)
			{
				WriteEventLog("Error sending to busslogger!", ex);
			}
		}
		
		private bool CheckApplicationIdentifierAndCategory(string applicationName, Guid applicationIdentifier, int categoryId)
		{
			try
			{
				ReadApplicationsAndCategories(applicationName);
				if (applicationsAndCategories == null)
				{
					return false;
				}

				if (!applicationsAndCategories.ContainsKey(applicationIdentifier))
				{
					return false;
				}

				if (categoryId == 0)
				{
					return applicationsAndCategories[applicationIdentifier].Any();
				}
				else
				{
					return applicationsAndCategories[applicationIdentifier].Contains(categoryId);
				}
			}
			catch (Exception ex)
			{
				WriteEventLog("Unable to read applications and categories", ex);
				return false;
			}
		}

		private void ReadApplicationsAndCategories(string applicationName)
		{
			// The time is stamped before reading, so the nested LogToBuslogger call below, which
			// reaches this method again, returns early.
			if (DateTime.UtcNow < busLoggerRegistryApplicationsAndCategoriesLastReadTime.AddSeconds(ReadBusLoggerMaxWaitingTimeInSeconds))
			{
				return;
			}

			busLoggerRegistryApplicationsAndCategoriesLastReadTime = DateTime.UtcNow;
			// A missing key keeps the previous map in place.
			var regKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Ascom Sweden\UAF\LogApplications");
			if (regKey == null)
			{
				return;
			}

			Dictionary<Guid, List<int>> newApplicationsAndCategories = new Dictionary<Guid, List<int>>();
			StringBuilder sb = new StringBuilder();
			foreach (var applicationIdString in regKey.GetValueNames())
			{
				// Check if is valid GUID
				string xmlString = (string)regKey.GetValue(applicationIdString);
				// Empty values and value names that are not GUIDs are skipped; each child of the
				// XML root whose text is an integer becomes a category id.
				if (!string.IsNullOrEmpty(xmlString) && Guid.TryParse(applicationIdString, out Guid applicationId))
				{
					XmlDocument doc = new XmlDocument { XmlResolver = null };
					doc.LoadXml(xmlString);
					List<int> categoryIds = new List<int>();
					if (doc.DocumentElement != null)
					{
						foreach (var node in doc.DocumentElement.ChildNodes)
						{
							if (int.TryParse(((XmlNode)node).InnerText, out var categoryId))
							{
								categoryIds.Add(categoryId);
							}
						}
					}

					// When several value names parse to the same GUID, the first list is kept.
					if (!newApplicationsAndCategories.ContainsKey(applicationId))
					{
						newApplicationsAndCategories.Add(applicationId, categoryIds);
					}

					sb.Append("Application: ");
					sb.Append(applicationIdString);
					sb.Append(" Category Ids: ");
					sb.AppendLine(string.Join(",", categoryIds));
				}
			}

			var count = newApplicationsAndCategories.Keys.Count;
			// The same GUID set with lists equal in order means no change and no log entry; a
			// reordered list counts as a change.
			if (count.Equals(applicationsAndCategories.Keys.Count) &&
			    newApplicationsAndCategories.Keys.All(k =>
				    applicationsAndCategories.ContainsKey(k)
				    && newApplicationsAndCategories[k].Count.Equals(applicationsAndCategories[k].Count)
				    && newApplicationsAndCategories[k].SequenceEqual(applicationsAndCategories[k])))
			{
				return;
			}

			// The map is swapped before logging, so the change message itself is filtered against
			// the new lists.
			applicationsAndCategories.Clear();
			applicationsAndCategories = newApplicationsAndCategories;

			LogToBuslogger(Level.Information, ServiceStatusCategory, $"Buslogger registry application and category key changed to: {sb}", applicationIdentifier, applicationName);
		}

		private string ReadBusloggerIp(string applicationName)
		{
			try
			{
				// The cached address is returned for 30 seconds after each read, without taking
				// the lock.
				if (DateTime.UtcNow < busLoggerRegistryLastReadTime.AddSeconds(ReadBusLoggerMaxWaitingTimeInSeconds))
				{
					return busLoggerIp;
				}

				lock (busLoggerIpLoaderLockObj)
				{
					// Stamped first so the LogToBuslogger call below, which calls this method
					// again, takes the cached path.
					busLoggerRegistryLastReadTime = DateTime.UtcNow;
					var regKey = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Ascom Sweden\UAF");
					if (regKey == null)
					{
						return null;
					}

					string originalIp = busLoggerIp;

					string newIp = (string)regKey.GetValue(BusLoggerIpRegistryKey);
					// Empty or all-zero values clear the address, so entries are dropped until a
					// later read finds a usable one.
					if (string.IsNullOrEmpty(newIp) || newIp == "0" || newIp == "0.0" || newIp == "0.0.0" || newIp == "0.0.0.0" || newIp == "::0")
					{
						busLoggerIp = null;
						return null;
					}

					// Text that does not parse leaves validatedIp null and is rejected, so host
					// names are not accepted.
					if (!IPAddress.TryParse(newIp, out IPAddress validatedIp))
					{
						if (validatedIp == null || validatedIp.AddressFamily != AddressFamily.InterNetwork)
						{
							busLoggerIp = null;
							return null;
						}
					}

					// Only a changed address is probed by opening a client to it; on failure the
					// cache is cleared, and on success the change is logged through the new
					// address.
					if (originalIp != newIp)
					{
						// Check that we have a legal IP given by user
						try
						{
							new UdpClient(newIp, 514).Dispose();
						}
						catch (Exception)
						{
							busLoggerIp = null;
							return null;
						}

						busLoggerIp = newIp;
						LogToBuslogger(Level.Information, ServiceStatusCategory, $"Buslogger registry key changed to: {busLoggerIp}", applicationIdentifier, applicationName);
					}

					return busLoggerIp;
				}
			}
			catch (Exception ex)
			{
				WriteEventLog("Unable to read buslogger registry value", ex);
				return null;
			}
		}

		private void WriteEventLog(string message, Exception ex)
		{
			// Writes under the .NET Runtime source with event id 1000, including the exception
			// message and stack trace when present.
			EventLog.WriteEntry(".NET Runtime", "Buslogger Error: " + message + " " + (ex != null ? ex.Message : null) + " " + (ex != null ? ex.StackTrace : null), EventLogEntryType.Error, 1000);
		}
	}
}
