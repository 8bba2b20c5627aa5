/*
 * Converts integration templates between the storage model and the data contract, at three levels
 * of detail: full, limited without child collections, and only id, name and license.
 * Pipe-delimited SupportedVersions and RequiredPlugins strings become string lists, and lists are
 * joined back into those strings. A stored license XML string is parsed into a signed license info
 * tree. Populate writes a contract back into an existing model: it overwrites scalars, clears and
 * rebuilds child collections, and resolves each event template's kind against the supplied
 * context.
 */
namespace Ascom.Unite.Services.Data.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Ascom.Unite.LicenseUtilities.Types;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;
    using LinqKit;

    internal static class IntegrationTemplateConverter
    {
        public static IntegrationTemplateDataContract Convert(this IntegrationTemplate model)
        {
            var integration = new IntegrationTemplateDataContract();
            integration.Id = model.Id;
            integration.Timestamp = model.Timestamp;
            integration.Name = model.Name;
            integration.Description = model.Description;
            integration.IntegrationKind = (IntegrationKindDataContract)model.IntegrationKind;
            // The null-conditional keeps a null model collection as null in the contract rather
            // than turning it into an empty list. Each child is mapped through its own Convert
            // extension.
            integration.EventElements = model.EventElements?.Select(element => element.Convert()).ToList();
            integration.EventTemplates = model.EventTemplates?.Select(item => item.Convert()).ToList();
            integration.StaticEventElementValues = model.StaticEventElementTemplates?.Select(element => element.Convert()).ToList();
            // Location kinds and IntegrationKind are cast by numeric value, with no check that the
            // number names a defined enum member.
            integration.LocationKinds = model.LocationKinds?.Select(item => (LocationKindDataContract)item.Kind).ToList();
            // Null or empty gives an empty list. Otherwise the split keeps empty entries and does
            // not trim, so "a||b" yields three items with an empty middle one.
            integration.SupportedVersions = string.IsNullOrEmpty(model.SupportedVersions)
                ? new List<string>()
                : model.SupportedVersions.Split('|').ToList();
            integration.RequiredPlugins = string.IsNullOrEmpty(model.RequiredPlugins) ? new List<string>() : model.RequiredPlugins.Split('|').ToList();
            integration.ProductName = model.ProductName;
            integration.ProductItemNumber = model.ProductItemNumber;
            integration.ProductRevision = model.ProductRevision;
            integration.BuildDate = model.BuildDate;
            integration.EventAssignments = model.EventAssignments?.Select(element => element.Convert()).ToList();
            integration.SourceAddress = model.SourceAddress;
            integration.TemplateData = model.TemplateData;
            integration.ModuleTemplate = model.ModuleTemplate;
            integration.Certified = model.Certified;
            integration.Approved = model.Approved;
            integration.UsesEventManager = model.UsesEventManager;
            integration.EventManagerVersion = model.EventManagerVersion;
            integration.IntegratedNurseCall = model.IntegratedNurseCall;
            integration.TemplateRevision = model.TemplateRevision;
            integration.Origin = model.Origin;
            integration.Baseline = model.Baseline;
            // This is null when no license XML is stored. Otherwise it is parsed as XML here, so
            // malformed XML throws during conversion.
            integration.SignedLicenseInfo = ConvertToLicenseInfo(model);
            integration.UseUniteIdForLocationCondition = model.UseUniteIdForLocationCondition;
            integration.ExtensionData = model.ExtensionData;
            return integration;
        }

        /// <summary>
        /// A minimal projection: everything except Id, Name and SignedLicenseInfo is left at the
        /// contract's defaults.
        /// </summary>
        internal static IntegrationTemplateDataContract ConvertToTemplateWithIdNameAndLicenseInfo(this IntegrationTemplate model)
        {
            return new IntegrationTemplateDataContract
            {
                Id = model.Id,
                Name = model.Name,
                SignedLicenseInfo = ConvertToLicenseInfo(model),
            };
        }

        private static SignedLicenseInfoDataContract ConvertToLicenseInfo(this IntegrationTemplate model)
        {
            if (!string.IsNullOrEmpty(model.LicenseInfo))
            {
                return Convert(model.LicenseInfo);
            }

            return null;
        }

        /// <summary>
        /// Builds the nested contract objects first and then fills their leaf values from the XML.
        /// Descendants is called with plain names, so it matches elements anywhere in the tree
        /// whose name has no XML namespace.
        /// </summary>
        private static SignedLicenseInfoDataContract Convert(string strLicenseInfo)
        {
            var result = new SignedLicenseInfoDataContract
            {
                SignedContent = new ContentDataContract
                {
                    Content = new LicenseInfoDataContract
                    {
                        LicenseInfo = new LicenseInfoItemsDataContract(),
                    },
                },
            };
            var licenseInfo = XElement.Parse(strLicenseInfo);
            var target = result.SignedContent.Content.LicenseInfo;
            // First throws InvalidOperationException if any of these three elements is missing.
            // Where an element repeats, the first one in document order is used.
            target.IntegrationLicenseKey = licenseInfo.Descendants(nameof(LicenseInfo.IntegrationLicenseKey)).First().Value;
            target.LocationLicenseKey = licenseInfo.Descendants(nameof(LicenseInfo.LocationLicenseKey)).First().Value;
            target.SoftwareType = licenseInfo.Descendants(nameof(LicenseInfo.SoftwareType)).First().Value;
            // The signature is optional. Without a Signature element, the property is left as the
            // new object set it.
            if (licenseInfo.Descendants(nameof(SignedContent.Signature)).Any())
            {
                result.SignedContent.Signature = licenseInfo.Descendants(nameof(SignedContent.Signature)).First().Value;
            }

            return result;
        }

        /// <summary>
        /// The four child collections are set to null explicitly. UseUniteIdForLocationCondition
        /// and ExtensionData are not set, unlike in the full Convert, so the contract keeps their
        /// defaults.
        /// </summary>
        public static IntegrationTemplateDataContract ConvertWithLimitedData(this IntegrationTemplate model)
        {
            return new IntegrationTemplateDataContract
            {
                Id = model.Id,
                Timestamp = model.Timestamp,
                Name = model.Name,
                Description = model.Description,
                IntegrationKind = (IntegrationKindDataContract)model.IntegrationKind,
                LocationKinds = model.LocationKinds?.Select(item => (LocationKindDataContract)item.Kind).ToList(),
                SupportedVersions = string.IsNullOrEmpty(model.SupportedVersions)
                    ? new List<string>()
                    : model.SupportedVersions.Split('|').ToList(),
                RequiredPlugins = string.IsNullOrEmpty(model.RequiredPlugins) ? new List<string>() : model.RequiredPlugins.Split('|').ToList(),
                EventElements = null,
                EventTemplates = null,
                StaticEventElementValues = null,
                ProductName = model.ProductName,
                ProductItemNumber = model.ProductItemNumber,
                ProductRevision = model.ProductRevision,
                BuildDate = model.BuildDate,
                EventAssignments = null,
                SourceAddress = model.SourceAddress,
                TemplateData = model.TemplateData,
                ModuleTemplate = model.ModuleTemplate,
                Certified = model.Certified,
                Approved = model.Approved,
                UsesEventManager = model.UsesEventManager,
                EventManagerVersion = model.EventManagerVersion,
                IntegratedNurseCall = model.IntegratedNurseCall,
                TemplateRevision = model.TemplateRevision,
                SignedLicenseInfo = ConvertToLicenseInfo(model),
                Origin = model.Origin,
                Baseline = model.Baseline,
            };
        }

        /// <summary>
        /// Id, Timestamp, TemplateData, LicenseInfo and StaticEventElementTemplates on the target
        /// are not touched. The target's child collections must already be non-null, because each
        /// one is cleared before it is refilled.
        /// </summary>
        public static void Populate(this IntegrationTemplate target, IntegrationTemplateDataContract source, Context context)
        {
            target.Name = source.Name;
            target.Description = source.Description;
            target.IntegrationKind = (int)source.IntegrationKind;
            target.ProductName = source.ProductName;
            target.ProductItemNumber = source.ProductItemNumber;
            target.ProductRevision = source.ProductRevision;
            target.BuildDate = source.BuildDate;
            target.SourceAddress = source.SourceAddress;
            target.ModuleTemplate = source.ModuleTemplate;
            target.UsesEventManager = source.UsesEventManager;
            target.EventManagerVersion = source.EventManagerVersion;
            target.IntegratedNurseCall = source.IntegratedNurseCall;
            target.Certified = source.Certified;
            target.Approved = source.Approved;
            target.TemplateRevision = source.TemplateRevision;
            target.Origin = source.Origin;
            target.Baseline = source.Baseline;
            target.ExtensionData = source.ExtensionData;
            target.UseUniteIdForLocationCondition = source.UseUniteIdForLocationCondition;
            // A null or empty list leaves the target's stored string unchanged rather than
            // clearing it. For example, ["a","b"] becomes "a|b".
            if (source.SupportedVersions != null && source.SupportedVersions.Any())
            {
                target.SupportedVersions = string.Join("|", source.SupportedVersions);
            }

            if (source.RequiredPlugins != null && source.RequiredPlugins.Any())
            {
                target.RequiredPlugins = string.Join("|", source.RequiredPlugins);
            }

            // Each collection is cleared before it is rebuilt, so a null source list leaves the
            // matching target collection empty, not unchanged.
            target.LocationKinds.Clear();
            source.LocationKinds?.ForEach(kind => target.LocationKinds.Add(new TemplateLocationKind { Kind = (int)kind }));
            target.EventElements.Clear();
            source.EventElements?.ForEach(item => target.EventElements.Add(item.Convert()));
            target.EventTemplates.Clear();
            source.EventTemplates?.ForEach(item =>
                {
                    var element = new EventTemplate();
                    element.Populate(item);

                    // Kind is set after Populate, so the template refers to the matching instance
                    // from context.EventKinds. Single throws if item.Kind has no match or several
                    // matches, and item.Kind must not be null.
                    element.Kind = context.EventKinds.Single(it => it.Id == item.Kind.Id);

                    target.EventTemplates.Add(element);
                });
            target.EventAssignments.Clear();
            // Assignments are rebuilt from new objects filled by their own Populate. No lookup
            // against the context is made here.
            source.EventAssignments?.ForEach(item =>
                {
                    var element = new EventAssignmentTemplate();
                    element.Populate(item);

                    target.EventAssignments.Add(element);
                });
        }
    }
}
