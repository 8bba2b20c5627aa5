/*
 * Pairs an access-right group with one user's membership and whether it can be changed, and
 * prepares lists of these pairs for a view. GetFilledOutGroups builds one connection per group
 * from the user's group IDs and the signed-in user's claims, stripping known prefixes from group
 * names as it goes. RightsSplit then filters those connections, numbers third-party sections,
 * groups them by GUI group and can cut the result into a left and a right column. Membership is a
 * three-state flag whose setter can cycle through null for groups also granted through a custom
 * group, while SetExistsByCode sets it directly.
 */
namespace Ascom.Unite.Presentation.Users
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.ApplicationProperties;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Users.Resources;
    using Ascom.Unite.Services.DataContracts.Authorization;
    using Ascom.Unite.UtilityLibrary.Comparers;

    public class AccessRightGroupConnection : NotificationModel
    {
        /// <summary>
        /// Read by the Exists setter; only while this is true can unchecking a member move Exists
        /// to null instead of false.
        /// </summary>
        public bool HasAccessRightTroughCustomGroup { get; set; }

        private bool? exists = false;

        public bool? Exists
        {
            get => exists;
            set
            {
                // Trace: with HasAccessRightTroughCustomGroup true, a stored true followed by
                // false gives null, and a further false gives true, so repeated unchecking cycles
                // true, null, true; without the flag, null followed by false also gives true.
                if (exists != value)
                {
                    // Removing user from group that was assigned via AccessRightGroup
                    if (HasAccessRightTroughCustomGroup && value == false && exists == true)
                    {
                        exists = null;
                    }
                    // If empty we should remove null
                    else if (!exists.HasValue && value == false)
                    {
                        exists = true;
                    }
                    else
                    {
                        exists = value;
                    }

                    // Raised only when the incoming value differs from the stored one, even though
                    // the stored result may then differ from the incoming value.
                    OnPropertyChanged(() => Exists);
                }
            }
        }

        private bool openIdRoleEnabled;

        public bool OpenIdRoleEnabled
        {
            get => openIdRoleEnabled;
            set
            {
                openIdRoleEnabled = value;
                // Raises a change on every set, even when the value is unchanged.
                this.OnPropertyChanged(() => this.OpenIdRoleEnabled);
            }
        }

        /// <summary>
        /// Skips the Exists setter rules, so it can store false where the setter would store null
        /// or true, and it raises a change even when the value is unchanged.
        /// </summary>
        public void SetExistsByCode(bool value)
        {
            exists = value;
            OnPropertyChanged(() => Exists);
        }

        private bool enabled;
        public bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    OnPropertyChanged(() => this.Enabled);
                }
            }
        }

        private string implicitRightsGroupNames;

        public string ImplicitRightsGroupNames
        {
            get => implicitRightsGroupNames;
            set
            {
                SetProperty(ref implicitRightsGroupNames, value);
            }
        }

        public AccessRightGroupModel AccessRightGroup { get; set; }

        /// <summary>
        /// Split modes of <see cref="RightsSplit"/>: -1 keeps all groups in one list.
        /// </summary>
        internal static class ViewTwoColumn
        {
            public const int ViewAll = -1;
            public const int ViewLeft = 0;
            public const int ViewRight = 1;
        }

        internal static IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsSplit(int splitMode, IEnumerable<AccessRightGroupConnection> rights)
        {
            // Custom and Implicit groups are always left out; the result stays lazy unless the
            // in-process branch below turns it into a list.
            var groupedAndRemoved = rights.Where(item => item.AccessRightGroup.Kind != AccessRightGroupModel.GroupKind.Custom && item.AccessRightGroup.Kind != AccessRightGroupModel.GroupKind.Implicit);

            if (ApplicationPropertiesSingleton.Instance.UseInProcessService)
            {
                // In-process, only the Default, Miner and Collector GUI groups are kept, and
                // entries without a group are dropped.
                AccessRightGroupModel.GuiGroups[] desktopGroups = new[] { AccessRightGroupModel.GuiGroups.Default, AccessRightGroupModel.GuiGroups.Miner, AccessRightGroupModel.GuiGroups.Collector };

                groupedAndRemoved = groupedAndRemoved.Where(item => item.AccessRightGroup != null && desktopGroups.Contains(item.AccessRightGroup.GuiGroupIndex)).ToList();
            }

            // Distinct third-party section names in natural order; a name's index here becomes its
            // section sort order, so entries sharing a name share one position.
            var thirdPartyGuiSectionNames = groupedAndRemoved.Where(r => r.AccessRightGroup?.Kind == AccessRightGroupModel.GroupKind.ThirdParty)
                                                 .Select(item => item.AccessRightGroup.ThirdPartyGuiSectionName).Distinct().OrderBy(n => n, new NaturalSortComparer()).ToList();

            // assign sort order (position) for third party in menu. Also eliminate duplicates.
            groupedAndRemoved.Where(r => r.AccessRightGroup?.Kind == AccessRightGroupModel.GroupKind.ThirdParty).ToList()
                                         .ForEach(item => item.AccessRightGroup.ThirdPartyGuiSectionSortOrder = thirdPartyGuiSectionNames.IndexOf(item.AccessRightGroup.ThirdPartyGuiSectionName));

            // One list per GUI group, lists ordered by GuiGroupIndex and items inside each by
            // SortIndex; an entry without a group is keyed as Undefined.
            var groups = groupedAndRemoved.GroupBy(groupUser => groupUser.AccessRightGroup == null ? AccessRightGroupModel.GuiGroups.Undefined : groupUser.AccessRightGroup.GuiGroupIndex)
                                         .OrderBy(g => g.Key)
                                         .Select(g => g.OrderBy(test => test.AccessRightGroup.SortIndex).ToList()).ToList();


            // Any mode other than -1 splits the lists; 0 returns the left column and any other
            // value the right.
            if (splitMode != -1)
            {
                int thirdPartyExtra = 4;
                thirdPartyExtra += thirdPartyGuiSectionNames.Any() ? 4 : 0;
                // Estimated rows: every item, one header per group, plus 4, or 8 when third-party
                // sections exist; middle is half of that, rounded down.
                int middle = (groupedAndRemoved.Count() + groups.Count() + thirdPartyExtra) / 2;

                int middlePos = 0;
                for (int i = 0; i < groups.Count(); i++)
                {
                    // Example: groups of 5, 6 and 4 items with no third-party sections give middle
                    // (15+3+4)/2 = 11; the running total is 6, then 13 > 11 at i = 1, so the left
                    // column gets the first two groups and the right column the last.
                    middlePos += groups[i].Count() + 1;
                    if (middlePos > middle)
                    {
                        if (splitMode == 0)
                        {
                            var limit = i + 1;
                            return groups.Take(limit);
                        }
                        else
                        {
                            var limit = i + 1;
                            return groups.Skip(limit);
                        }
                    }
                }
            }

            // Reached for -1, and also when the running total never exceeds middle, in which case
            // both column modes get every group.
            return groups;
        }

        internal static List<AccessRightGroupConnection> GetFilledOutGroups(List<Guid> accessRightGroupIds, List<AccessRightGroupModel> allGroups, bool openIdRoleEnabled)
        {
            var user = ClaimsIdentitySessionManager.Current.User;

            var siteClaim = user.ClaimsIdentity.Claims.FirstOrDefault(item => item.Type == AscomClaimTypes.Site);
            // A super admin is a user whose site claim equals the null-site value; a system
            // administrator is one holding the licensing claim.
            var currentUserIsSuperAdmin = siteClaim?.Value == AscomClaimTypes.NullSite;
            var currentUserIsSystemAdministrator = user.ClaimsIdentity.Claims.Any(item => item.Value == AscomClaims.Licensing.Value && item.Type == AscomClaims.Licensing.ClaimType);

            var filledOutGroups = new List<AccessRightGroupConnection>();

            allGroups.ToList().ForEach(x =>
            {
                var exists = accessRightGroupIds.Contains(x.Id);

                // False for OpenId groups when OpenID roles are enabled; otherwise true for a
                // super admin, for a system administrator on an OpenId group, or when the user
                // holds every claim, Axess claims excluded, from role associations without an
                // all-organizations scope.
                var hasScopedClaims = (openIdRoleEnabled && x.Kind == AccessRightGroupModel.GroupKind.OpenId) ? false : currentUserIsSuperAdmin || (currentUserIsSystemAdministrator && x.Kind == AccessRightGroupModel.GroupKind.OpenId) || user.HasAllClaims(x.RoleAssociations.Where(ra => !ra.OrganizationScopes.Any(os => os.All)).SelectMany(ra => ra.Roles).SelectMany(r => r.Claims).Where(c => c.ClaimType != AscomClaimTypes.Axess).ToList(), false);

                // Selectable also needs the same test against the associations that do have an
                // all-organizations scope, checked with the second HasAllClaims argument set to
                // true.
                bool selectable = hasScopedClaims && (currentUserIsSuperAdmin || (currentUserIsSystemAdministrator && x.Kind == AccessRightGroupModel.GroupKind.OpenId) || user.HasAllClaims(x.RoleAssociations.Where(ra => ra.OrganizationScopes.Any(os => os.All)).SelectMany(ra => ra.Roles).SelectMany(r => r.Claims).Where(c => c.ClaimType != AscomClaimTypes.Axess).ToList(), true));

                // Renames the passed-in model itself, so the caller's allGroups entries change
                // too.
                x.Name = FixGroupName(x.Name);

                // Exists is set while HasAccessRightTroughCustomGroup is still false, so it takes
                // the plain membership value.
                filledOutGroups.Add(new AccessRightGroupConnection
                {
                    Exists = exists,
                    Enabled = selectable,
                    AccessRightGroup = x,
                    OpenIdRoleEnabled = openIdRoleEnabled
                });
            });

            return filledOutGroups;
        }

        /// <summary>
        /// Applies each localized prefix in turn; a name matching none of them is returned
        /// unchanged.
        /// </summary>
        private static string FixGroupName(string name)
        {
            FixGroupName(ref name, LocalizationResource.Users_AccessRights_UniteAssignGroups);
            FixGroupName(ref name, LocalizationResource.Users_AccessRights_UniteViewGroups);
            FixGroupName(ref name, LocalizationResource.Users_AccessRights_UniteAnalyzeGroups);
            FixGroupName(ref name, LocalizationResource.Users_AccessRights_UniteAlertTracGroups);
            FixGroupName(ref name, LocalizationResource.Users_AccessRights_UniteTaskGroups);
            FixGroupName(ref name, LocalizationResource.Users_AccessRights_UniteSmartSenseGroups);
            return name;
        }

        private static void FixGroupName(ref string name, string lookFor)
        {
            // Replace removes every occurrence of the prefix followed by a space, not only the
            // leading one, and a name equal to the bare prefix stays as it is.
            if (name.StartsWith(lookFor))
            {
                name = name.Replace(lookFor + " ", string.Empty);
            }
        }
    }
}
