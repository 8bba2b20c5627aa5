/*
 * Copies every limit from the module limitation contract into the service limitation contract
 * under the same property names, without checking or adjusting any value.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    using Ascom.Unite.Services.DataContracts;

    public static class LimitationConverter
    {
        public static LimitationDataContract Convert(this Modules.Services.DataContracts.LimitationDataContract source)
        {
            // This is a one-to-one copy: a limit added to both contracts needs its own assignment
            // here, or it keeps its default value in the result. A null source throws
            // NullReferenceException.
            return new LimitationDataContract()
                 {
                     MaxNoAssignments = source.MaxNoAssignments,
                     MaxNoDataBytes = source.MaxNoDataBytes,
                     MaxNoEventElements = source.MaxNoEventElements,
                     MaxNoLevels = source.MaxNoLevels,
                     MaxNoLocations = source.MaxNoLocations,
                     MaxNoRoomConfigurations = source.MaxNoRoomConfigurations,
                     MaxNoUsers = source.MaxNoUsers,
                     MaxNoMembersInSeqGroup = source.MaxNoMembersInSeqGroup,
                     MaxNoSeqGroupMembers = source.MaxNoSeqGroupMembers,
                     MaxNoMembersInMcastGroup = source.MaxNoMembersInMcastGroup,
                     MaxNoMcastGroupMembers = source.MaxNoMcastGroupMembers,
                     MaxNoIpDectUsers = source.MaxNoIpDectUsers,
                     MaxNoRtlsUsers = source.MaxNoRtlsUsers,
                 };
        }
    }
}
