/*
 * Maps a CatchNetProcedure, with its device addresses, messaging groups, event and organization,
 * to a contract, and copies back only the on-shift flag.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class CatchNetProcedureConverter
    {
        public static CatchNetProcedureDataContract Convert(this CatchNetProcedure catchNetProcedure)
        {
            return new CatchNetProcedureDataContract
            {
                Id = catchNetProcedure.Id,
                Timestamp = catchNetProcedure.Timestamp,

                DeviceAddresses = catchNetProcedure.DeviceAddresses.Select(da => da.ConvertSmall()).ToList(),
                MessagingGroups = catchNetProcedure.MessagingGroups.Select(mg => mg.Convert()).ToList(),
                Event = catchNetProcedure.Event.ConvertLite(),
                Organization = catchNetProcedure.Organization.ConvertIdNameParent(),
                UsesAllOnShift = catchNetProcedure.UsesAllOnShift
            };
        }

        public static void Populate(this CatchNetProcedure target, CatchNetProcedureDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // UsesAllOnShift is the only value written back; the related items in the contract are
            // ignored by this method.
            target.UsesAllOnShift = source.UsesAllOnShift;
        }
    }
}
