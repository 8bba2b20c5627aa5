/*
 * Converts catch-net procedures between service contracts and presentation models at three levels
 * of detail, and turns a copy result into its model. Convert and ConvertLite fully convert device
 * addresses, messaging groups, event and organization through their own converters, while
 * ConvertSmall keeps only identifiers. The reverse Convert sends the event through
 * EventLiteConverter.ConvertAlarmManagement, and Project copies only scalar fields between two
 * models. Each procedure Convert variant returns null for a null procedure.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class CatchNetProcedureConverter
    {
        public static CatchNetProcedureModel Convert(this CatchNetProcedureDataContract catchNet)
        {
            if (catchNet == null)
            {
                return null;
            }
            // Null collections on the contract become empty observable collections. Each
            // ObservableCollection copies the converted items when it is constructed, so the model
            // does not keep the contract's lists.
            return new CatchNetProcedureModel
            {
                DeviceAddresses = new ObservableCollection<DeviceAddressModel>(
                        catchNet.DeviceAddresses != null
                            ? catchNet.DeviceAddresses.Select(da => DeviceAddressConverter.Convert(da))
                            : Enumerable.Empty<DeviceAddressModel>()),
                MessagingGroups = new ObservableCollection<MessagingGroupModel>(
                        catchNet.MessagingGroups != null
                            ? catchNet.MessagingGroups.Select(mg => MessagingGroupConverter.Convert(mg))
                            : Enumerable.Empty<MessagingGroupModel>()),
                Event = EventLiteConverter.Convert(catchNet.Event),
                Id = catchNet.Id,
                Organization = OrganizationConverter.Convert(catchNet.Organization),
                UsesAllOnShift = catchNet.UsesAllOnShift,
                Timestamp = catchNet.Timestamp,
            };
        }

        /// <summary>
        /// Produces the same model as Convert, field for field, using the same converters.
        /// </summary>
        public static CatchNetProcedureModel ConvertLite(this CatchNetProcedureDataContract catchNet)
        {
            if (catchNet == null)
            {
                return null;
            }
            return new CatchNetProcedureModel
            {
                DeviceAddresses = new ObservableCollection<DeviceAddressModel>(
                        catchNet.DeviceAddresses != null
                            ? catchNet.DeviceAddresses.Select(da => DeviceAddressConverter.Convert(da))
                            : Enumerable.Empty<DeviceAddressModel>()),
                MessagingGroups = new ObservableCollection<MessagingGroupModel>(
                        catchNet.MessagingGroups != null
                            ? catchNet.MessagingGroups.Select(mg => MessagingGroupConverter.Convert(mg))
                            : Enumerable.Empty<MessagingGroupModel>()),
                Event = EventLiteConverter.Convert(catchNet.Event),
                Id = catchNet.Id,
                Organization = OrganizationConverter.Convert(catchNet.Organization),
                UsesAllOnShift = catchNet.UsesAllOnShift,
                Timestamp = catchNet.Timestamp,
            };
        }

        /// <summary>
        /// Builds a skeleton model: device addresses and messaging groups carry only Id and CallId,
        /// and the event and organization carry only Id, or are null when the contract has none.
        /// </summary>
        public static CatchNetProcedureModel ConvertSmall(this CatchNetProcedureDataContract catchNet)
        {
            if (catchNet == null)
            {
                return null;
            }
            return new CatchNetProcedureModel
            {
                DeviceAddresses = new ObservableCollection<DeviceAddressModel>(
                        catchNet.DeviceAddresses != null
                            ? catchNet.DeviceAddresses.Select(da => new DeviceAddressModel{Id = da.Id, CallId = da.CallId})
                            : Enumerable.Empty<DeviceAddressModel>()),
                MessagingGroups = new ObservableCollection<MessagingGroupModel>(
                        catchNet.MessagingGroups != null
                            ? catchNet.MessagingGroups.Select(mg => new MessagingGroupModel{Id = mg.Id, CallId = mg.CallId})
                            : Enumerable.Empty<MessagingGroupModel>()),
                Event = catchNet.Event == null ? null : new EventLiteModel { Id = catchNet.Event.Id },
                Id = catchNet.Id,
                Organization = catchNet.Organization == null ? null : new OrganizationModel { Id = catchNet.Organization.Id },
                UsesAllOnShift = catchNet.UsesAllOnShift,
                Timestamp = catchNet.Timestamp,
            };
        }

        /// <summary>
        /// Unlike the contract-to-model direction, null collections stay null here, and non-null
        /// ones are materialized into lists with ToList.
        /// </summary>
        public static CatchNetProcedureDataContract Convert(this CatchNetProcedureModel catchNet)
        {
            if (catchNet == null)
            {
                return null;
            }
            return new CatchNetProcedureDataContract
            {
                DeviceAddresses = catchNet.DeviceAddresses == null
                        ? null
                        : catchNet.DeviceAddresses.Select(da => DeviceAddressConverter.Convert(da)).ToList(),
                MessagingGroups = catchNet.MessagingGroups == null
                        ? null
                        : catchNet.MessagingGroups.Select(mg => MessagingGroupConverter.Convert(mg)).ToList(),
                Event = EventLiteConverter.ConvertAlarmManagement(catchNet.Event),
                Id = catchNet.Id,
                Organization = OrganizationConverter.Convert(catchNet.Organization),
                UsesAllOnShift = catchNet.UsesAllOnShift,
                Timestamp = catchNet.Timestamp,
            };
        }

        /// <summary>
        /// Copies only Id, Timestamp and UsesAllOnShift; the target's collections, event and
        /// organization are left as they were.
        /// </summary>
        public static void Project(this CatchNetProcedureModel source, CatchNetProcedureModel target)
        {
            target.Id = source.Id;
            target.Timestamp = source.Timestamp;
            target.UsesAllOnShift = source.UsesAllOnShift;
        }

        /// <summary>
        /// copyResult and its CatchNetProcedure are both dereferenced, so neither may be null. For
        /// a deleted procedure only its Id survives; otherwise the contract-to-model Convert above
        /// runs, chosen by the argument type.
        /// </summary>
        public static CopyCatchNetProceduresResultModel Convert(this CopyCatchNetProceduresResultDataContract copyResult)
        {
            return new CopyCatchNetProceduresResultModel
            {
                Deleted = copyResult.Deleted,
                CatchNetProcedure = copyResult.Deleted ? new CatchNetProcedureModel { Id = copyResult.CatchNetProcedure.Id } : Convert(copyResult.CatchNetProcedure),
            };
        }
    }
}
