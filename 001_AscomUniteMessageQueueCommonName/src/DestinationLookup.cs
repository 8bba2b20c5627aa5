/*
 * Loads a comma-separated table that maps a service, and optionally a message type, to a RabbitMQ
 * exchange and routing key, then answers lookups from it. ReadLookupTable has to run before
 * GetServiceConnection, because ParseTable is what creates the dictionary. The file path comes
 * from the caller or, when it is null or empty, from a value under the local-machine registry key.
 * Each read rebuilds the table from scratch. A lookup tries the exact message type first and falls
 * back to the entry whose message type is empty.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Ascom.Unite.MessageQueue.CommonNames
{
    public class DestinationLookup
    {
        private const string UhrRegistryKeyEntry = @"SOFTWARE\WOW6432Node\Ascom Sweden\UAF";
        private const string RabbitMqSettingsTableRegistryKey = "RabbitMQConnectionsSettingsPath";
        /// <summary>
        /// Built once and shared by all instances; ServiceTablePattern is a const, so declaring it
        /// below this field is fine.
        /// </summary>
        private static readonly Regex ServiceTableRegex = new Regex(ServiceTablePattern);

        /// <summary>
        /// A line must hold exactly four fields, and only the service field must be non-empty:
        /// "Alarms,,Unite.X,key" gives service "Alarms" with an empty, general message type, while
        /// lines with any other comma count are skipped.
        /// </summary>
        private const string ServiceTablePattern = "^(?<Service>[^,]+),(?<MessageType>[^,]*),(?<Exchange>[^,]*),(?<RoutingKey>[^,]*)$";

        /// <summary>
        /// Outer key is the service and inner key is the message type, with the empty string as the
        /// general fallback entry.
        /// </summary>
        Dictionary<string, Dictionary<string, RabbitConnectionDetails>> servicesTable;

        public bool ReadLookupTable(string lookupTableFile = null)
        {
            if (string.IsNullOrEmpty(lookupTableFile))
            {
                // This registry read sits outside ParseTable's try block, so an error here reaches
                // the caller instead of giving false.
                lookupTableFile = (string)Registry.LocalMachine.OpenSubKey(UhrRegistryKeyEntry).GetValue(RabbitMqSettingsTableRegistryKey);
            }

            return ParseTable(lookupTableFile);
        }

        public RabbitConnectionDetails GetServiceConnection(string service)
        {
            return GetServiceConnection(service, string.Empty);
        }

        public RabbitConnectionDetails GetServiceConnection(string service, string messageType)
        {
            // With entries for "Svc" under "" and "UserData", asking for ("Svc", "UserQuery")
            // returns the "" entry, and an unknown service returns null.
            if (servicesTable.ContainsKey(service))
            {
                // Try to find one for specific message type
                if (servicesTable[service].ContainsKey(messageType))
                {
                    return servicesTable[service][messageType];
                }
                // If nothing present, try the general message type
                if (servicesTable[service].ContainsKey(string.Empty))
                {
                    return servicesTable[service][string.Empty];
                }
            }

            return null;
        }

        private bool ParseTable(string filePath)
        {
            // Replaced before reading, so a failure partway through leaves only the lines read so
            // far.
            servicesTable = new Dictionary<string, Dictionary<string, RabbitConnectionDetails>>();
            try
            {
                using (StreamReader reader = new StreamReader(filePath))
                {
                    String line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Match match = ServiceTableRegex.Match(line);
                        if (match.Success)
                        {
                            var service = match.Groups["Service"].Value.Trim();
                            if (!servicesTable.ContainsKey(service))
                            {
                                servicesTable.Add(service, new Dictionary<string, RabbitConnectionDetails>());
                            }

                            var messageType = match.Groups["MessageType"].Value.Trim();
                            var exchange = match.Groups["Exchange"].Value.Trim();
                            var routingKey = match.Groups["RoutingKey"].Value.Trim();
                            // When a service and message type pair appears twice, the later line
                            // overwrites the earlier one.
                            if (servicesTable[service].ContainsKey(messageType))
                            {
                                servicesTable[service][messageType] = new RabbitConnectionDetails(exchange, routingKey);
                            }
                            else
                            {
                                servicesTable[service].Add(messageType, new RabbitConnectionDetails(exchange, routingKey));
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure to open or read the file is reported only as false.
                return false;
            }
            return true;
        }
    }
}
