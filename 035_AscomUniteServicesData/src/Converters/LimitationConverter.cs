/*
 * Copies the thirteen maximum-count limits between a Limitation model and its data contract, field
 * by field, in both directions. Convert builds a new contract from the model, and Populate
 * overwrites an existing model from a contract. Neither method checks for null, so a null source
 * or target throws NullReferenceException. Any limit added to one type has to be added to both
 * methods here, or it will silently stay at its default on the other side.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class LimitationConverter
    {
        public static LimitationDataContract Convert(this Limitation source)
        {
            return new LimitationDataContract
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
                MaxNoRtlsUsers = source.MaxNoRtlsUsers
            };
        }

        /// <summary>
        /// Every one of the thirteen limits is overwritten, so a contract whose values were never
        /// set resets the model's limits to the contract's defaults.
        /// </summary>
        public static void Populate(this Limitation target, LimitationDataContract source)
        {
            target.MaxNoAssignments = source.MaxNoAssignments;
            target.MaxNoDataBytes = source.MaxNoDataBytes;
            target.MaxNoEventElements = source.MaxNoEventElements;
            target.MaxNoLevels = source.MaxNoLevels;
            target.MaxNoLocations = source.MaxNoLocations;
            target.MaxNoRoomConfigurations = source.MaxNoRoomConfigurations;
            target.MaxNoUsers = source.MaxNoUsers;
            target.MaxNoMembersInSeqGroup = source.MaxNoMembersInSeqGroup;
            target.MaxNoSeqGroupMembers = source.MaxNoSeqGroupMembers;
            target.MaxNoMembersInMcastGroup = source.MaxNoMembersInMcastGroup;
            target.MaxNoMcastGroupMembers = source.MaxNoMcastGroupMembers;
            target.MaxNoIpDectUsers = source.MaxNoIpDectUsers;
            target.MaxNoRtlsUsers = source.MaxNoRtlsUsers;
        }
    }
}
