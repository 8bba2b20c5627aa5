/*
 * Builds two contract shapes for a DataLink. The lite shape embeds the full application contract.
 * The small shape carries only identifiers of the application and of each linked entity.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class DataLinkConverter
    {
        public static DataLinkDataContract ConvertLite(this DataLink item)
        {
            return new DataLinkDataContract
            {
                Id = item.Id,
                Application = item.Application.Convert(),
                DataLinkKind = (DataLinkKindDataContract)item.LinkKind,
                ForeignId = item.ForeignId,
                ForeignObjectType = item.ForeignObjectType,
            };
        }

        public static DataLinkSmallDataContract ConvertSmall(this DataLink item)
        {
            return new DataLinkSmallDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                ApplicationIdentifier = item.Application.ApplicationIdentifier,
                DataLinkKind = (DataLinkKindDataContract)item.LinkKind,
                ForeignId = item.ForeignId,
                ForeignObjectType = item.ForeignObjectType,
                AssignmentAreaId = item.AssignmentArea?.Id,
                DeviceAddressId = item.DeviceAddress?.Id,
                EventKindId = item.EventKind?.Id,
                LocationId = item.Location?.Id,
                MessagingGroupId = item.MessagingGroup?.Id,
                OrganizationId = item.Organization?.Id,
                UserId = item.User?.Id,
                IntegrationId = item.Integration?.Id,
                EventId = item.Event?.Id,
                MessageTemplateId = item.MessageTemplate?.Id,
            };
        }
    }
}
