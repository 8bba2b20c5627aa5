/*
 * Translates messaging groups between service contracts and presentation models, and builds the
 * member-or-candidate rows shown under a parent group. On the wire, assignment and response teams
 * are Sequential groups told apart by a numeric TeamKind. FixSendKind lifts them into their own
 * send kinds on the way in, and Convert(model) folds them back on the way out. Both candidate
 * builders share FixSendKind and FixOrganizations, and both ask the current session user's claims
 * whether a row is enabled.
 */
using System;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;



namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class MessagingGroupConverter
    {
        /// <summary>
        /// TeamKind values that FixSendKind reads and Convert(model) writes; the two sides must
        /// agree or a round trip loses the team kind.
        /// </summary>
        private const int AssignmentTeamKind = 1;
        private const int ResponseTeamKind = 2;

        /// <summary>
        /// Initializes the <see cref="MessagingGroupConverter"/> class.
        /// </summary>
        static MessagingGroupConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static MessagingGroupModel Convert(this MessagingGroupDataContract dataContract)
        {
            MessagingGroupModel result = AutoMapper.Mapper.Map<MessagingGroupModel>(dataContract);

            FixSendKind(result);

            // For a Multicast group the unique recipient count is just the number of users, e.g. 5
            // users gives 5; other send kinds keep the mapped value.
            if (result.SendKind == MessagingGroupSendKindModel.Multicast)
            {
                result.UniqueRecipientsWithinSequentialGroup = result.Users.Count;
            }

            return result;
        }

        /// <summary>
        /// Only Sequential groups change: TeamKind 1 becomes AssignmentTeam, TeamKind 2 becomes
        /// ResponseTeam, and any other TeamKind stays Sequential. For example, Sequential with
        /// TeamKind 2 skips the first block, matches the second and ends as ResponseTeam.
        /// </summary>
        private static void FixSendKind(MessagingGroupModel result)
        {
            if (result.SendKind == MessagingGroupSendKindModel.Sequential)
            {
                if (result.TeamKind == AssignmentTeamKind)
                {
                    result.SendKind = MessagingGroupSendKindModel.AssignmentTeam;
                }
            }

            // Re-testing Sequential keeps a group already turned into AssignmentTeam from being
            // examined again.
            if (result.SendKind == MessagingGroupSendKindModel.Sequential)
            {
                if (result.TeamKind == ResponseTeamKind)
                {
                    result.SendKind = MessagingGroupSendKindModel.ResponseTeam;
                }
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <param name="parentMessagingGroupId"></param>
        /// <returns></returns>
        public static MessagingGroupMemberOrCandidateModel ConvertToMessagingGroupMemberOrCandidate(this MessagingGroupDataContract dataContract,int parentMessagingGroupId)
        {
            var result = new MessagingGroupMemberOrCandidateModel
                         {
                             MessagingGroup = AutoMapper.Mapper.Map<MessagingGroupModel>(dataContract)
                         };

            // IsMember is true when any of the contract's parents has the given parent id.
            if (result.MessagingGroup != null)
            {
                result.IsMember = dataContract.MessagingGroupParents.Any(item => item.Id == parentMessagingGroupId);

                FixSendKind(result.MessagingGroup);
            }

            FixOrganizations(result);

            // Enablement follows the current session user's access to the group's module; every
            // row built here starts selectable with no multicast status.
            result.IsEnabledInGui = Ascom.Unite.Presentation.Facades.Extensions.ClaimExtensions.HasAccessToModule(ClaimsIdentitySessionManager.Current.User,dataContract.ModuleId);
            result.IsSelectable = true;
            result.MulticastStatus = MessagingGroupMulticastStatusType.None;

            return result;
        }

        /// <summary>
        /// An assignment team shows its area's organization name; otherwise the row shows the
        /// distinct organization names of the assignment roles, joined by the library ToString
        /// extension, with a null role list giving no names. Roles from A, A and B give the two
        /// names A and B.
        /// </summary>
        private static void FixOrganizations(MessagingGroupMemberOrCandidateModel result)
        {
            if(result.MessagingGroup.AssignmentTeam != null)
            {
                result.GroupOrganizations = result.MessagingGroup.AssignmentTeam.AssignmentArea.Organization.Name;
            }
            else
            {
                result.GroupOrganizations = result.MessagingGroup.AssignmentRoles.NullAsEmpty().Select(item => item.OrganizationName).Distinct().ToString(s => s);
            }

            result.RaiseUnifiedPropertiesChanged();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="messagingGroup"></param>
        /// <param name="parentMessagingGroupId"></param>
        /// <param name="parentSendKind"></param>
        /// <returns></returns>
        public static MessagingGroupMemberOrCandidateModel ConvertToMessagingGroupMemberOrCandidate(this MessagingGroupModel messagingGroup, int parentMessagingGroupId, MessagingGroupSendKindModel parentSendKind)
        {
            // Wraps the given model itself rather than a mapped copy, so FixSendKind and
            // FixOrganizations below change the caller's instance.
            var result = new MessagingGroupMemberOrCandidateModel
            {
                MessagingGroup = messagingGroup,
                IsMember = messagingGroup.MessagingGroupParents.Any(item => item.Id == parentMessagingGroupId),
                IsEnabledInGui = Ascom.Unite.Presentation.Facades.Extensions.ClaimExtensions.HasAccessToModule(ClaimsIdentitySessionManager.Current.User, messagingGroup.ModuleId),
            };

            // A row under a Multicast parent gets None; under any other parent send kind it gets
            // NoneUpstream.
            result.MulticastStatus = parentSendKind == MessagingGroupSendKindModel.Multicast ? MessagingGroupMulticastStatusType.None : MessagingGroupMulticastStatusType.NoneUpstream;
            result.IsSelectable = true;

            FixSendKind(result.MessagingGroup);
            FixOrganizations(result);

            return result;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MessagingGroupDataContract Convert(this MessagingGroupModel model)
        {
            // This changes the passed-in model: afterwards an AssignmentTeam or ResponseTeam model
            // reads Sequential with TeamKind 1 or 2. Mapping the contract back through FixSendKind
            // restores the original send kind.
            if (model.SendKind == MessagingGroupSendKindModel.AssignmentTeam)
            {
                model.SendKind = MessagingGroupSendKindModel.Sequential;
                model.TeamKind = AssignmentTeamKind;
            }

            if (model.SendKind == MessagingGroupSendKindModel.ResponseTeam)
            {
                model.SendKind = MessagingGroupSendKindModel.Sequential;
                model.TeamKind = ResponseTeamKind;
            }

            return AutoMapper.Mapper.Map<MessagingGroupDataContract>(model);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="protect"></param>
        public static void Project(this MessagingGroupModel source, MessagingGroupModel target, Action<bool> protect)
        {
            // protect(false) sits in finally, so it runs even when the mapping throws.
            protect(true);
            try
            {
                Project(source, target);
            }
            finally
            {
                protect(false);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this MessagingGroupModel source, MessagingGroupModel target)
        {
            // Maps onto the existing target instead of creating a new model, so references held to
            // target stay the same.
            AutoMapper.Mapper.Map<MessagingGroupModel, MessagingGroupModel>(source, target);
        }
    }
}
