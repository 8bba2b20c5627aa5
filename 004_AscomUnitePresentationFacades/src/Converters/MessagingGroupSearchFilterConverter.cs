/*
 * Converts a messaging group search filter to its contract, turning the presentation-only
 * AssignmentTeam and ResponseTeam send kinds into separate include flags before the final map.
 */
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class MessagingGroupSearchFilterConverter
    {
        /// <summary>
        /// Initializes the <see cref="MessagingGroupSearchFilterConverter"/> class.
        /// </summary>
        static MessagingGroupSearchFilterConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MessagingGroupSearchFilterDataContract Convert(this MessagingGroupSearchFilterModel model)
        {
            // The steps below assign only to this mapped instance and replace SendKinds with new
            // lists instead of removing items.
            MessagingGroupSearchFilterModel convertedModel = AutoMapper.Mapper.Map<MessagingGroupSearchFilterModel>(model);

            // With no send kinds selected, both flags keep their mapped values. Otherwise
            // {Sequential, AssignmentTeam} gives IncludeAssignmentTeams true, IncludeResponseTeams
            // false and SendKinds {Sequential}; selecting only AssignmentTeam leaves an empty
            // list.
            if(convertedModel.SendKinds != null && convertedModel.SendKinds.Any())
            {
                if(convertedModel.SendKinds.Contains(MessagingGroupSendKindModel.AssignmentTeam))
                {
                    convertedModel.IncludeAssignmentTeams = true;
                    convertedModel.SendKinds = convertedModel.SendKinds.Where(item => item != MessagingGroupSendKindModel.AssignmentTeam).ToList();
                }
                else
                {
                    convertedModel.IncludeAssignmentTeams = false;
                }

                if (convertedModel.SendKinds.Contains(MessagingGroupSendKindModel.ResponseTeam))
                {
                    convertedModel.IncludeResponseTeams = true;
                    convertedModel.SendKinds = convertedModel.SendKinds.Where(item => item != MessagingGroupSendKindModel.ResponseTeam).ToList();
                }
                else
                {
                    convertedModel.IncludeResponseTeams = false;
                }
            }

            // The contract map sees only the send kinds left after removal.
            return AutoMapper.Mapper.Map<MessagingGroupSearchFilterDataContract>(convertedModel);
        }
    }
}
