/*
 * Builds several shapes of integration data contract from an integration entity, ranging from full
 * detail to a light view that carries only the module, event manager and event state server
 * address. Each shape hands related objects to their own converters and leaves a field null when
 * its source is null. Populate copies three scalar fields back. The final Convert turns an
 * integration contract plus its event assignments into an integration template contract for
 * export. Only that last method checks its input for null; the others throw NullReferenceException
 * on a null item.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class IntegrationConverter
    {
        /// <summary>
        /// The fullest shape: events, event elements, driver, organizations through the full
        /// organization conversion, the pending-change flag and the template revision are all
        /// included.
        /// </summary>
        public static IntegrationDataContract Convert(this Integration item)
        {
            return new IntegrationDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                Template = item.Template != null ? IntegrationTemplateConverter.Convert(item.Template) : null,
                Module = item.Module != null ? ModuleConverter.Convert(item.Module) : null,
                Site = item.Site != null ? SiteConverter.Convert(item.Site) : null,
                Organizations = item.Organizations != null ? item.Organizations.Select(organization => OrganizationConverter.Convert(organization)).ToList() : null,
                Events = item.Events != null ? item.Events.Select(ev => EventConverter.Convert(ev, true)).ToList() : null,
                EventElements = item.EventElements != null ? item.EventElements.Select(ev => EventElementConverter.Convert(ev)).ToList() : null,
                EventManager = item.EventManager != null ? EventManagerConverter.Convert(item.EventManager) : null,
                Driver = item.Driver != null ? DriverConverter.Convert(item.Driver) : null,
                HasPendingChanges = item.HasPendingChanges,
                TemplateRevision = item.TemplateRevision,
            };
        }

        /// <summary>
        /// Same as Convert except that Events is never set and HasPendingChanges and
        /// TemplateRevision are not copied, so they keep the contract's default values.
        /// </summary>
        public static IntegrationDataContract ConvertWithoutEvents(this Integration item)
        {
            return new IntegrationDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                Template = item.Template != null ? IntegrationTemplateConverter.Convert(item.Template) : null,
                Module = item.Module != null ? ModuleConverter.Convert(item.Module) : null,
                EventManager = item.EventManager != null ? EventManagerConverter.Convert(item.EventManager) : null,
                Driver = item.Driver != null ? DriverConverter.Convert(item.Driver) : null,
                Site = item.Site != null ? SiteConverter.Convert(item.Site) : null,
                Organizations = item.Organizations != null ? item.Organizations.Select(organization => OrganizationConverter.Convert(organization)).ToList() : null,
                EventElements = item.EventElements != null ? item.EventElements.Select(ev => EventElementConverter.Convert(ev)).ToList() : null
            };
        }

        /// <summary>
        /// Uses the template's limited conversion and converts organizations without device
        /// addresses; Events, EventElements and Driver are set to null explicitly, while pending
        /// changes and template revision are still copied.
        /// </summary>
        public static IntegrationDataContract ConvertWithLimitedData(this Integration item)
        {
            return new IntegrationDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                Template = item.Template != null ? IntegrationTemplateConverter.ConvertWithLimitedData(item.Template) : null,
                Module = item.Module != null ? ModuleConverter.Convert(item.Module) : null,
                Site = item.Site != null ? SiteConverter.Convert(item.Site) : null,
                Organizations = item.Organizations != null ? item.Organizations.Select(organization => OrganizationConverter.ConvertWithoutDeviceAddress(organization)).ToList() : null,
                Events = null,
                EventElements = null,
                EventManager = item.EventManager != null ? EventManagerConverter.Convert(item.EventManager) : null,
                Driver = null,
                HasPendingChanges = item.HasPendingChanges,
                TemplateRevision = item.TemplateRevision,
            };
        }

        /// <summary>
        /// Template must be non-null, since IntegrationKind and EventManagerVersion are read from
        /// it directly; only organization ids are kept instead of converted organizations.
        /// </summary>
        public static IntegrationLiteWithModuleDataContract ConvertWithModule(this Integration item)
        {
            var result = new IntegrationLiteWithModuleDataContract
            {
                Id = item.Id,
                Name = item.Name,
                Timestamp = item.Timestamp,
                EventStateServerIp = string.Empty,
                Module = item.Module != null ? ModuleConverter.Convert(item.Module) : null,
                EventManager = item.EventManager != null ? EventManagerConverter.Convert(item.EventManager) : null,
                IntegrationKind = (IntegrationKindDataContract)item.Template.IntegrationKind,
                OrganizationIds = item.Organizations != null ? item.Organizations.Select(org => org.Id).ToList() : null,
                EventStateServerVersion = item.Template.EventManagerVersion,
            };

            // The event state server address comes from the event manager when one exists,
            // otherwise from the module, and stays an empty string when both are missing; for
            // example, an integration with a module but no event manager gets the address
            // ModuleConverter derives from that module.
            if (item.EventManager != null)
            {
                result.EventStateServerIp = item.EventManager.Address;
            }
            else if (item.Module != null)
            {
                result.EventStateServerIp = ModuleConverter.ConvertToEventServerIp(item.Module);
            }

            return result;
        }

        /// <summary>
        /// Builds the same light shape from an already converted contract, reusing its Module and
        /// EventManager objects as they are rather than converting them again; Template must be
        /// non-null here too.
        /// </summary>
        public static IntegrationLiteWithModuleDataContract ConvertWithModule(this IntegrationDataContract item)
        {
            var result = new IntegrationLiteWithModuleDataContract
            {
                Id = item.Id,
                Name = item.Name,
                Timestamp = item.Timestamp,
                EventStateServerIp = string.Empty,
                Module = item.Module,
                EventManager = item.EventManager,
                IntegrationKind = item.Template.IntegrationKind,
                OrganizationIds = item.Organizations != null ? item.Organizations.Select(org => org.Id).ToList() : null,

            };

            // Same address precedence as the entity overload: the event manager address first,
            // then the module-derived address, and an empty string when neither exists.
            if (item.EventManager != null)
            {
                result.EventStateServerIp = item.EventManager.Address;
            }
            else if (item.Module != null)
            {
                result.EventStateServerIp = ModuleConverter.ConvertToEventServerIp(item.Module);
            }

            return result;
        }

        /// <summary>
        /// Only Name, HasPendingChanges and TemplateRevision are written; the target's template,
        /// module, site, organizations, events and driver are left untouched.
        /// </summary>
        public static void Populate(this Integration target, IntegrationDataContract source)
        {
            target.Name = source.Name;
            target.HasPendingChanges = source.HasPendingChanges;
            target.TemplateRevision = source.TemplateRevision;
        }
        
        /// <summary>
        /// When exportAs is true, the template takes integrationName as its name and a fresh Guid
        /// as its Id, and exportAs is passed to every element, event and assignment converter;
        /// otherwise the integration's name and existing template Id are kept. Template must be
        /// non-null.
        /// </summary>
        public static IntegrationTemplateDataContract Convert(
            this IntegrationDataContract item,
            IEnumerable<EventAssignmentDataContract> eventAssignments,
            bool exportAs,
            string integrationName)
        {
            if (item == null)
            {
                throw new ArgumentNullException("integration");
            }

            // The assignments are enumerated twice below, by Any and then by Select, so a sequence
            // that is not a list is materialized once here; a null sequence makes ToList throw
            // ArgumentNullException.
            var uaeAssignments = eventAssignments as IList<EventAssignmentDataContract> ?? eventAssignments.ToList();

            // EventElements and EventTemplates are null when the contract's lists are null,
            // EventAssignments is null rather than empty when there are no assignments, and a null
            // Origin becomes an empty string. UniteAMVersion records the version of the assembly
            // that contains this converter.
            var result = new IntegrationTemplateDataContract
            {
                Name = exportAs ? integrationName : item.Name,
                Timestamp = item.Timestamp,
                BuildDate = item.Template.BuildDate,
                Description = item.Template.Description,
                ProductItemNumber = item.Template.ProductItemNumber,
                ProductName = item.Template.ProductName,
                ProductRevision = item.Template.ProductRevision,
                IntegrationKind = item.Template.IntegrationKind,
                SourceAddress = item.Template.SourceAddress,
                LocationKinds = item.Template.LocationKinds,
                EventElements = item.EventElements?.Select(a => EventElementConverter.Convert(a, exportAs)).ToList(),
                EventTemplates = item.Events?.Select(a => EventConverter.Convert(a, exportAs)).ToList(),
                EventAssignments = uaeAssignments.Any() ? uaeAssignments.Select(a => EventAssignmentConverter.Convert(a, exportAs)).ToList() : null,
                Approved = item.Template.Approved,
                Certified = item.Template.Certified,
                TemplateRevision = item.Template.TemplateRevision,
                Origin = item.Template.Origin ?? string.Empty,
                Baseline = item.Template.Baseline,
                UsesEventManager = item.Template.UsesEventManager,
                EventManagerVersion = item.Template.EventManagerVersion,
                IntegratedNurseCall = item.Template.IntegratedNurseCall,
                SignedLicenseInfo = item.Template.SignedLicenseInfo,
                UseUniteIdForLocationCondition = item.Template.UseUniteIdForLocationCondition,
                SupportedVersions = item.Template.SupportedVersions,
                RequiredPlugins = item.Template.RequiredPlugins,
                Id = exportAs ? Guid.NewGuid() : item.Template.Id,
                UniteAMVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
            };

            return result;
        }
    }
}
