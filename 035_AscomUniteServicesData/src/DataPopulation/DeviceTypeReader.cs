/*
 * Turns an XML document of DeviceType elements into DeviceType models, one per element, through a
 * lazy iterator. Each element's child values are read as strings with GetElementValue, the four
 * capability flags are parsed as booleans, an image is loaded from an embedded resource named by
 * ImagePath, and the ModuleService ids listed in the element are matched against the supplied
 * module services and attached. Nothing is read from the stream until the result is first
 * enumerated, and the stream is disposed along with the reader when enumeration ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.DataPopulation
{
    internal static class DeviceTypeReader
    {
        public static IEnumerable<DeviceType> Parse(Stream stream, IEnumerable<ModuleService> moduleServices)
        {
            using (var reader = new StreamReader(stream))
            {
                var xml = XDocument.Parse(reader.ReadToEnd());

                foreach (var deviceTypeElement in xml.Descendants("DeviceType"))
                {
                    // A missing or malformed Id makes the Guid constructor throw, since
                    // GetElementValue yields an empty string for an absent element.
                    var id = new Guid(deviceTypeElement.GetElementValue("Id"));
                    var name = deviceTypeElement.GetElementValue("Name");
                    var voiceCapable = deviceTypeElement.GetElementValue("VoiceCapable");
                    var messageCapable = deviceTypeElement.GetElementValue("MessageCapable");
                    var messagingCapability = deviceTypeElement.GetElementValue("MessagingCapability");
                    var alarmCapable = deviceTypeElement.GetElementValue("AlarmCapable");
                    var sharedPhoneCapable = deviceTypeElement.GetElementValue("SharedPhoneCapable");
                    var shareCapabilities = deviceTypeElement.GetElementValue("ShareCapabilities");
                    var subaddressFormat = deviceTypeElement.GetElementValue("SubaddressFormat");
                    var inputNumberFormat = deviceTypeElement.GetElementValue("InputNumberFormat");
                    var userCallIdFormat = deviceTypeElement.GetElementValue("UserCallIdFormat");
                    var deviceCallIdFormat = deviceTypeElement.GetElementValue("DeviceCallIdFormat");
                    var userEdit = deviceTypeElement.GetElementValue("UserEdit");
                    var imagePath = deviceTypeElement.GetElementValue("ImagePath");

                    // Stays an empty array when the resource can't be found, for example when
                    // ImagePath is absent and the resource name ends in "Images.".
                    var image = new byte[0];

                    using (var imageData = Assembly.GetExecutingAssembly().GetManifestResourceStream($"Ascom.Unite.Services.Data.DataPopulation.Images.{imagePath}"))
                    {
                        if (imageData != null)
                        {
                            using (var ms = new MemoryStream())
                            {
                                imageData.CopyTo(ms);
                                image = ms.ToArray();
                            }
                        }
                    }

                    // The four capability flags use bool.Parse, so a missing flag element (empty
                    // string) or any text other than true or false in some casing throws
                    // FormatException and stops the enumeration.
                    var deviceType = new DeviceType
                    {
                        Id = id,
                        Name = name,
                        UserCallIdFormat = userCallIdFormat,
                        DeviceCallIdFormat = deviceCallIdFormat,
                        SubaddressFormat = subaddressFormat,
                        InputNumberFormat = inputNumberFormat,
                        UserEdit = userEdit,
                        Image = image,
                        VoiceCapable = bool.Parse(voiceCapable),
                        MessageCapable = bool.Parse(messageCapable),
                        MessagingCapability = messagingCapability,
                        AlarmCapable = bool.Parse(alarmCapable),
                        SharedCapable = bool.Parse(sharedPhoneCapable),
                        ShareCapabilities = shareCapabilities
                    };

                    // Descendants matches ModuleService elements at any depth inside this
                    // DeviceType; the query is deferred, so it is re-run for every Contains check
                    // below.
                    var moduleServiceIds = deviceTypeElement.Descendants("ModuleService").Select(item => new Guid(item.Value));

                    // Services are added in the order of moduleServices, not of the XML; ids with
                    // no matching service are ignored, and an id repeated in the XML still adds
                    // its service only once.
                    foreach (var moduleService in moduleServices.Where(moduleService => moduleServiceIds.Contains(moduleService.Id)))
                    {
                        deviceType.Services.Add(moduleService);
                    }

                    yield return deviceType;
                }
            }
        }
    }
}
