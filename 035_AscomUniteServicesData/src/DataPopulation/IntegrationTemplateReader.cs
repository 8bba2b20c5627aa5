/*
 * Builds IntegrationTemplate models from IntegrationTemplate elements in an XML stream and yields
 * them one at a time. Scalar fields come from child elements, with several optional text fields
 * turned into null when empty; SupportedVersions and RequiredPlugins are flattened into
 * pipe-separated strings, and the module template bytes are loaded from an embedded resource.
 * Event elements, static event elements, events, location kinds and event assignments are then
 * linked by matching the Guids listed in the element against the five supplied collections. All of
 * this setup, including copying those collections to lists, runs only when enumeration begins.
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
    internal static class IntegrationTemplateReader
    {
        public static IEnumerable<IntegrationTemplate> Parse(Stream stream,
                                                         IEnumerable<EventElementTemplate> eventElementTemplates,
                                                         IEnumerable<StaticEventElementValueTemplate> staticEventElementTemplates,
                                                         IEnumerable<EventTemplate> eventTemplates,
                                                         IEnumerable<TemplateLocationKind> templateLocationKinds,
                                                         IEnumerable<EventAssignmentTemplate> eventAssignmentTemplates)
        {
            // Copying each input once means a lazy source is evaluated a single time rather than
            // once per template element.
            var eventElementTemplateList = eventElementTemplates.ToList();
            var staticEventElementTemplateList = staticEventElementTemplates.ToList();
            var eventTemplateList = eventTemplates.ToList();
            var templateLocationKindList = templateLocationKinds.ToList();
            var eventAssignmentTemplateList = eventAssignmentTemplates.ToList();

            using (var reader = new StreamReader(stream))
            {
                var xml = XDocument.Parse(reader.ReadToEnd());

                foreach (var integrationTemplateElement in xml.Descendants("IntegrationTemplate"))
                {
                    // TryParse ignores case, so "True" or "TRUE" sets Baseline, while a missing or
                    // unparseable value leaves it false instead of throwing.
                    if (!bool.TryParse(integrationTemplateElement.GetElementValue("Baseline"), out var baseLine))
                        baseLine = false;

                    // Id and IntegrationKind are parsed strictly and throw when missing or
                    // malformed. UsesEventManager and IntegratedNurseCall are true only for the
                    // exact lowercase text "true", so "True" gives false here even though it would
                    // set Baseline. EventManagerVersion, Certified and Approved are fixed for
                    // every template.
                    var integrationTemplate = new IntegrationTemplate
                    {
                        Id = new Guid(integrationTemplateElement.GetElementValue("Id")),
                        Name = integrationTemplateElement.GetElementValue("Name"),
                        Description = integrationTemplateElement.GetElementValue("Description"),
                        IntegrationKind = int.Parse(integrationTemplateElement.GetElementValue("IntegrationKind")),
                        ProductName = integrationTemplateElement.GetElementValue("ProductName") == string.Empty ? null : integrationTemplateElement.GetElementValue("ProductName"),
                        ProductItemNumber = integrationTemplateElement.GetElementValue("ProductItemNumber") == string.Empty ? null : integrationTemplateElement.GetElementValue("ProductItemNumber"),
                        ProductRevision = integrationTemplateElement.GetElementValue("ProductRevision") == string.Empty ? null : integrationTemplateElement.GetElementValue("ProductRevision"),
                        UsesEventManager = integrationTemplateElement.GetElementValue("UsesEventManager") != string.Empty && integrationTemplateElement.GetElementValue("UsesEventManager") == "true",
                        EventManagerVersion = 1,
                        IntegratedNurseCall = integrationTemplateElement.GetElementValue("IntegratedNurseCall") != string.Empty && integrationTemplateElement.GetElementValue("IntegratedNurseCall") == "true",
                        BuildDate = integrationTemplateElement.GetElementValue("BuildDate") == string.Empty ? null : integrationTemplateElement.GetElementValue("BuildDate"),
                        SourceAddress = integrationTemplateElement.GetElementValue("SourceAddress") == string.Empty ? null : integrationTemplateElement.GetElementValue("SourceAddress"),
                        Certified = true,
                        Approved = true,
                        Baseline = baseLine,
                        TemplateRevision = integrationTemplateElement.GetElementValue("TemplateRevision") == string.Empty ? null : integrationTemplateElement.GetElementValue("TemplateRevision")
                    };

                    var supportedVersions = integrationTemplateElement.Descendants("SupportedVersions").Descendants("SupportedVersion").Select(supportedVersion => supportedVersion.Value).ToList();
                    // Values keep document order: versions A then B give "A|B"; with no
                    // SupportedVersion elements the result is an empty string, not null.
                    integrationTemplate.SupportedVersions = string.Join("|", supportedVersions);

                    var plugins = integrationTemplateElement.Descendants("RequiredPlugins").Descendants("RequiredPlugin").Select(plugin => plugin.Value).ToList();
                    integrationTemplate.RequiredPlugins = string.Join("|", plugins);

                    // Load Module Template as embedded resource
                    var moduleTemplatePath = $"Ascom.Unite.Services.Data.DataPopulation.ModuleTemplates.{integrationTemplateElement.GetElementValue("ModuleTemplatePath")}";
                    // When ModuleTemplatePath is missing or names no embedded resource, the stream
                    // is null and ModuleTemplate is left as the model sets it.
                    using (var moduleTemplateData = Assembly.GetExecutingAssembly().GetManifestResourceStream(moduleTemplatePath))
                    {
                        if (moduleTemplateData != null)
                        {
                            using (var ms = new MemoryStream())
                            {
                                moduleTemplateData.CopyTo(ms);
                                integrationTemplate.ModuleTemplate = ms.ToArray();
                            }
                        }
                    }

                    // Descendants("EventElement") matches only that exact element name, so it
                    // doesn't overlap with the Event or StaticEventElement lookups below; a
                    // non-Guid value throws when the filter first evaluates the query.
                    var eventElementTemplateIds = integrationTemplateElement.Descendants("EventElement").Select(item => new Guid(item.Value));
                    // Each link section follows the same rule: items are added in the order of the
                    // supplied list, ids without a match are ignored, and an id repeated in the
                    // XML links its item once.
                    foreach (var eventElementTemplate in eventElementTemplateList.Where(eventElementTemplate => eventElementTemplateIds.Contains(eventElementTemplate.Id)))
                    {
                        integrationTemplate.EventElements.Add(eventElementTemplate);
                    }

                    var staticEventElementTemplateIds = integrationTemplateElement.Descendants("StaticEventElement").Select(item => new Guid(item.Value));
                    foreach (var staticEventElementTemplate in staticEventElementTemplateList.Where(staticEventElementTemplate => staticEventElementTemplateIds.Contains(staticEventElementTemplate.Id)))
                    {
                        integrationTemplate.StaticEventElementTemplates.Add(staticEventElementTemplate);
                    }

                    var eventTemplateIds = integrationTemplateElement.Descendants("Event").Select(item => new Guid(item.Value));
                    foreach (var eventTemplate in eventTemplateList.Where(eventTemplate => eventTemplateIds.Contains(eventTemplate.Id)))
                    {
                        integrationTemplate.EventTemplates.Add(eventTemplate);
                    }

                    var templateLocationKindIds = integrationTemplateElement.Descendants("TemplateLocationKind").Select(item => new Guid(item.Value));
                    foreach (var templateLocationKind in templateLocationKindList.Where(templateLocationKind => templateLocationKindIds.Contains(templateLocationKind.Id)))
                    {
                        integrationTemplate.LocationKinds.Add(templateLocationKind);
                    }

                    var eventAssignmentTemplateIds = integrationTemplateElement.Descendants("EventAssignment").Select(item => new Guid(item.Value));
                    foreach (var templateLocationKind in eventAssignmentTemplateList.Where(templateLocationKind => eventAssignmentTemplateIds.Contains(templateLocationKind.Id)))
                    {
                        // The matched items here are event assignment templates taken from
                        // eventAssignmentTemplateList.
                        integrationTemplate.EventAssignments.Add(templateLocationKind);
                    }

                    // The template is yielded only after all five link sets are filled, so a
                    // consumer receives it complete.
                    yield return integrationTemplate;
                }
            }
        }
    }
}
