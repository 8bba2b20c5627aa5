/*
 * Sends log lines as syslog-style UDP datagrams to port 514 of an address read from the local
 * machine registry, with optional filtering by application identifier and category. Every
 * LogToBuslogger overload ends in the five-argument one. That method looks up the address, applies
 * the filter, formats the line and sends it with a new UdpClient. The address and the
 * application/category map are static, so all instances share them, and each is reread from the
 * registry at most once every 30 seconds. When a reread finds a changed value it logs a notice
 * through LogToBuslogger. That nested call meets the freshly reset 30-second window and uses the
 * cached values instead of reading again.
 */
namespace Ascom.Unite.Services
{
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// Base interface for sending log data to the log server
    /// </summary>
    public class BusLogger
    {
        #region Fields

        /// <summary>
        /// Marker for "no category". With it, the filter only requires the application to have at
        /// least one category listed.
        /// </summary>
        private const int NoCategory = -1;
        /// <summary>
        /// Name of the registry value under the main key that holds the log server address.
        /// </summary>
        private const string BusLoggerIpRegistryKey = @"BusLoggerIp";
        /// <summary>
        /// Throttle window: each registry value is reread at most once per this many seconds,
        /// measured against the UTC last-read times below.
        /// </summary>
        private const int ReadBusLoggerMaxWaitingTimeInSeconds = 30;
        /// <summary>
        /// Cached log server address shared by all instances. Null means nothing is sent.
        /// </summary>
        private static string busLoggerIp;
        
        /// <summary>
        /// Starts at MinValue so the first call always reads the registry.
        /// </summary>
        private static DateTime busLoggerRegistryLastReadTime = DateTime.MinValue;
        /// <summary>
        /// Time of the last read of the application/category map, throttled separately from the
        /// address.
        /// </summary>
        private static DateTime busLoggerRegistryApplicationsAndCategoriesLastReadTime = DateTime.MinValue;
        /// <summary>
        /// Serializes address reloads. The cached-value fast path in ReadBusloggerIp runs outside
        /// this lock.
        /// </summary>
        private static object busLoggerIpLoaderLockObj = new object();
        /// <summary>
        /// Maps an application identifier to its allowed category ids, as loaded from the registry.
        /// When a reload finds differences, the whole map is replaced.
        /// </summary>
        private static Dictionary<Guid, List<int>> applicationsAndCategories = new Dictionary<Guid, List<int>>();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the application identifier.
        /// </summary>
        public Guid ApplicationIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the sender.
        /// </summary>
        public string Sender { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is client connected to message bus.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is client connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsClientConnected => !string.IsNullOrEmpty(this.ReadBusloggerIp(this.Sender));

        #endregion Properties

        #region Methods

        /// <summary>
        /// Logs to buslogger.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="eventIds">The event ids.</param>
        /// <param name="message">The message.</param>
        public void LogToBuslogger(Level level, EventIds eventIds, string message)
        {
            // The enum name of eventIds becomes the sender text. The call goes through the
            // string-sender overload, which passes an empty application identifier, so no category
            // filter applies.
            this.LogToBuslogger(level, eventIds.ToString(), message);
        }

        /// <summary>
        /// Logs to buslogger.
        /// </summary>
        /// <param name="sender">The log source identifier.</param>
        /// <param name="exception">The exception.</param>
        public void LogToBuslogger(string sender, Exception exception)
        {
            // Logged at Error with the exception message and stack trace on two lines. Because it
            // goes through the sender overload, no category filter applies.
            this.LogToBuslogger(Level.Error, sender, $"Message: {exception.Message}{Environment.NewLine}Stacktrace: {exception.StackTrace}");
        }

        /// <summary>
        /// Logs to buslogger.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public void LogToBuslogger(Exception exception)
        {
            // Unlike the overload with a sender, this one uses the instance's
            // ApplicationIdentifier and Sender with NoCategory. The message is therefore filtered
            // whenever ApplicationIdentifier is set.
            this.LogToBuslogger(Level.Error, NoCategory, $"Message: {exception.Message}{Environment.NewLine}Stacktrace: {exception.StackTrace}");
        }

        /// <summary>
        /// Logs to buslogger.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="message">The message.</param>
        public void LogToBuslogger(Level level, string sender, string message)
        {
            // Guid.Empty switches off the application/category check in the full overload.
            this.LogToBuslogger(level, NoCategory, message, Guid.Empty, sender);
        }

        /// <summary>
        /// Sends a message to the BusLogger
        /// </summary>
        /// <param name="level"></param>
        /// <param name="categoryId"></param>
        /// <param name="message"></param>
        public void LogToBuslogger(Level level, int categoryId, string message)
        {
            // Uses the instance's configured identity, so this path is filtered whenever
            // ApplicationIdentifier is not Guid.Empty.
            this.LogToBuslogger(level, categoryId, message, this.ApplicationIdentifier, this.Sender);
        }

        /// <summary>
        /// Logs to buslogger.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <param name="categoryId">The category identifier.</param>
        /// <param name="message">The message.</param>
        /// <param name="applicationIdentifier">The application identifier.</param>
        /// <param name="sender">The sender.</param>
        public void LogToBuslogger(Level level, int categoryId, string message, Guid applicationIdentifier, string sender)
        {
            // Without a usable address the call does nothing, not even the console echo.
            var ipAddress = this.ReadBusloggerIp(sender);
            if (string.IsNullOrEmpty(ipAddress))
            {
                return;
            }

            // Filtering applies only to a non-empty identifier. The message is dropped unless the
            // registry map lists this application with this category. For NoCategory, the
            // application only needs at least one listed category.
            if (applicationIdentifier != Guid.Empty && !this.CheckApplicationIdentifierAndCategory(sender, applicationIdentifier, categoryId))
            {
               return;
            }

            if (message == null)
            {
                message = string.Empty;
            }

            // Syslog-style priority: 40 plus the numeric value of level. A level whose value is 3
            // gives <43>.
            var eventBase = 40 + (int)level;

            // Example: sender "Svc", thread 7 and message "x" give "<43>Svc (ThreadId: 7)\t x".
            var result = string.Format(
                "<{0}>{1} (ThreadId: {2})\t {3}",
                eventBase,
                sender,
                Thread.CurrentThread.ManagedThreadId,
                message);

            var sendbuf = Encoding.UTF8.GetBytes(result);

            // Echoes to the console only in an interactive session, for example not when running
            // as a Windows service.
            if (Environment.UserInteractive)
            {
               Console.WriteLine(string.Format(@"{0}: {1}", DateTime.Now, result));
            }

            // A new UdpClient is created per message. Send failures are written to LoggerSupport
            // and not rethrown to the caller.
            try
            {
                using (UdpClient c = new UdpClient(ipAddress, 514))
                {
                    c.Send(sendbuf, sendbuf.Length);
                }
            }
            catch (Exception ex)
            {
                LoggerSupport.Write(TraceEventType.Error, EventIds.LoggingService, "Error sending to buslogger", ex);
            }
        }

        /// <summary>
        /// Returns true when the message may be sent. Example with the map {A: [3, 7]}: category 7
        /// passes, 5 is dropped and NoCategory passes; an application mapped to an empty list
        /// passes nothing. Any exception while reloading, such as malformed XML or non-string data
        /// in a registry value, is logged and the message is dropped.
        /// </summary>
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

                if (categoryId == NoCategory)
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
                LoggerSupport.Write(TraceEventType.Error, EventIds.LoggingService, "Unable to read applications and categories", ex);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the map from the LogApplications registry key, at most once per 30 seconds. The
        /// timestamp is set before reading, so a missing key or a parse that throws also waits out
        /// the window before the next attempt.
        /// </summary>
        private void ReadApplicationsAndCategories(string applicationName)
        {
            if (DateTime.UtcNow < busLoggerRegistryApplicationsAndCategoriesLastReadTime.AddSeconds(ReadBusLoggerMaxWaitingTimeInSeconds))
            {
                return;
            }

            busLoggerRegistryApplicationsAndCategoriesLastReadTime = DateTime.UtcNow;

            var applicationsRegistryKey = "Software\\Wow6432Node\\Ascom Sweden\\UAF\\LogApplications";
            var key = Registry.LocalMachine.OpenSubKey(applicationsRegistryKey);
            if (key == null)
            {
                return;
            }

            // Read the appplications and categories from the registry
            var newApplicationsAndCategories = new Dictionary<Guid, List<int>>();
            var stringBuilder = new StringBuilder();
            // Each value name must parse as a Guid, and its data is XML whose root element's
            // children each hold one category id. For example, a root with children 3 and 7 gives
            // [3, 7]. Children that are not integers are skipped, and values with empty data or a
            // non-GUID name are ignored.
            foreach (var value in key.GetValueNames())
            {
                var categoryIdsXml = (string)key.GetValue(value);
                if (!string.IsNullOrEmpty(categoryIdsXml) && Guid.TryParse(value, out Guid applicationIdentifier))
                {
                    var xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(categoryIdsXml);

                    var categoryIds = new List<int>();
                    if (xmlDocument.DocumentElement != null)
                    {
                        foreach (XmlNode categoryIdAsString in xmlDocument.DocumentElement.ChildNodes)
                        {
                            if (int.TryParse(categoryIdAsString.InnerText, out int categoryId))
                            {
                                categoryIds.Add(categoryId);
                            }
                        }
                    }

                    // If two value names parse to the same Guid, for example with and without
                    // braces, the first list is kept. The summary text still lists both.
                    if (!newApplicationsAndCategories.ContainsKey(applicationIdentifier))
                    {
                        newApplicationsAndCategories.Add(applicationIdentifier, categoryIds);
                    }

                    stringBuilder.Append("Application: ");
                    stringBuilder.Append(value);
                    stringBuilder.Append(" Category Ids: ");
                    stringBuilder.AppendLine(string.Join(",", categoryIds));
                }
            }

            // Check if some application id or category id has changed
            var applicationKeysMatchCount = newApplicationsAndCategories.Keys.Count;
            // The map counts as changed when the key sets differ or any list differs in content or
            // order. A reorder such as [3, 7] to [7, 3] counts as a change.
            var allApplicationKeysMatch = applicationKeysMatchCount.Equals(applicationsAndCategories.Keys.Count) &&
                newApplicationsAndCategories.Keys.All(k => applicationsAndCategories.ContainsKey(k) &&
                    newApplicationsAndCategories[k].Count.Equals(applicationsAndCategories[k].Count) &&
                    newApplicationsAndCategories[k].SequenceEqual(applicationsAndCategories[k]));
            var hasModifications = !allApplicationKeysMatch;
            if (hasModifications)
            {
                // Swaps in the new map and logs the summary. The nested log call finds the
                // throttle just reset, so it does not reload again.
                applicationsAndCategories.Clear();
                applicationsAndCategories = newApplicationsAndCategories;

                this.LogToBuslogger(Level.Information, NoCategory, $"Buslogger registry application and category key changed to: {stringBuilder}", this.ApplicationIdentifier, applicationName);
            }
        }

        /// <summary>
        /// Returns the cached address inside the 30-second window; otherwise it rereads the
        /// registry value under the lock. A null result disables sending.
        /// </summary>
        private string ReadBusloggerIp(string applicationName)
        {
            try
            {
                // This fast path runs outside the lock. Concurrent callers that pass it together
                // each reload in turn.
                if (DateTime.UtcNow < busLoggerRegistryLastReadTime.AddSeconds(ReadBusLoggerMaxWaitingTimeInSeconds))
                {
                    return busLoggerIp;
                }

                lock (busLoggerIpLoaderLockObj)
                {
                    busLoggerRegistryLastReadTime = DateTime.UtcNow;

                    var regKey = "Software\\Wow6432Node\\Ascom Sweden\\UAF";
                    var key = Registry.LocalMachine.OpenSubKey(regKey);
                    if (key == null)
                    {
                        return null;
                    }

                    var oldBusloggerIp = busLoggerIp;

                    var newBusloggerIp = (string)key.GetValue(BusLoggerIpRegistryKey);
                    // Empty and all-zero forms switch sending off. They are listed explicitly
                    // because IPAddress.TryParse accepts forms such as "0" as 0.0.0.0.
                    if (string.IsNullOrEmpty(newBusloggerIp) || newBusloggerIp == "0" || newBusloggerIp == "0.0" || newBusloggerIp == "0.0.0" || newBusloggerIp == "0.0.0.0" || newBusloggerIp == "::0")
                    {
                        busLoggerIp = null;
                        return null;
                    }

                    IPAddress address;
                    // A value that does not parse as an IP address clears the cache and returns
                    // null.
                    if (!IPAddress.TryParse(newBusloggerIp, out address))
                    {
                        if (address == null || address.AddressFamily != AddressFamily.InterNetwork)
                        {
                            busLoggerIp = null;
                            return null;
                        }
                    }

                    // On a change, the new address is probed by creating and disposing a UdpClient
                    // for port 514, and a throw clears the cache. Only after the probe is the
                    // address stored and the change logged, so the notice goes to the new address.
                    if (oldBusloggerIp != newBusloggerIp)
                    {
                        try
                        {
                            new UdpClient(newBusloggerIp, 514).Dispose();
                        }
                        catch (Exception)
                        {
                            busLoggerIp = null;
                            return null;
                        }

                        busLoggerIp = newBusloggerIp;
                        this.LogToBuslogger(Level.Information, NoCategory, $"Buslogger registry key changed to: {busLoggerIp}", ApplicationIdentifier, applicationName);
                    }

                    return busLoggerIp;
                }
            }
            catch (Exception ex)
            {
                // Any registry or parsing failure is written to LoggerSupport and treated as no
                // address.
                LoggerSupport.Write(TraceEventType.Error, EventIds.LoggingService, "Unable to read buslogger registry value", ex);
                return null;
            }
        }

        #endregion Methods
    }
}
