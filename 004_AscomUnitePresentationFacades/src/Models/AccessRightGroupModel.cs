/*
 * Presentation model for an access-right group. It raises change notifications through its
 * TimestampModel base and works out where the group is placed in the GUI. GuiGroupIndex and
 * SortIndex test Id against the same fixed set of GUIDs: the first picks the section and the
 * second the position inside that section. A group whose Kind is ThirdParty and whose Id matches
 * none of those GUIDs takes its section from ThirdPartyGuiSectionSortOrder and its position from
 * ThirdPartySortOrder. Every other unmatched group falls back to section Other and position -1.
 * Child groups, role associations and the server endpoint are held as the references assigned and
 * exposed for binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Properties that call OnPropertyChanged notify only under their own name. So bindings to the
    /// derived GuiGroupIndex, SortIndex and CustomGroupChildrenNames are not told when Id, Kind or
    /// the children change.
    /// </summary>
    public class AccessRightGroupModel : TimestampModel
    {
        private Guid id;
        private string name;
        private IEnumerable<RoleAssociationModel> roleAssociations;
        private IEnumerable<AccessRightGroupModel> customGroupChildren;
        private ServerEndpointModel serverEndpoint;
        /// <summary>
        /// Starts at 0, so a third-party group whose sort order was never set reports SortIndex 0.
        /// </summary>
        private int thirdPartySortOrder = 0;
        /// <summary>
        /// Stays null until set. ThirdPartyGuiSectionName returns it only while Kind is ThirdParty.
        /// </summary>
        private string thirdPartyGuiSectionName = null;

        /// <summary>
        /// GuiGroupIndex and SortIndex are recomputed from this value on every read, so setting Id
        /// moves the group to another section or position.
        /// </summary>
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Named sections take 0 to 7, and Other (1000) is the fallback for unmatched groups.
        /// ThirdParty (3000) serves as a base: GuiGroupIndex adds ThirdPartyGuiSectionSortOrder to
        /// it, so an offset of 2 yields the unnamed value 3002. The members from UniteAxess upward
        /// sit far above both ranges.
        /// </summary>
        public enum GuiGroups
        {
            System = 0,
            UsersNumbersAndMessagingGroups = 1,
            Assignment = 2,
            View = 3,
            Analyze = 4,
            AlertTrac = 5,
            SmartSense = 6,
            Task = 7,
            Other = 1000,
            ThirdParty = 3000,
            UniteAxess = 10000000,
            /// <summary>
            /// Names callers use; they have no data-contract counterpart.
            /// </summary>
            AddModuleSelection = 10000001,
            Collector = 10000002,
            Default = 10000003,
            Miner = 10000004,
            ModulesGroup = 10000005,
            Undefined = 10000006
        }

        /// <summary>
        /// Tests Id against the known GUIDs in turn and returns the section of the first match.
        /// Guid.Parse ignores letter case, so the mixed-case literals match regardless. These
        /// checks run before the Kind test, so a known GUID keeps its fixed section even when Kind
        /// is ThirdParty. Most of these GUIDs are also tested in SortIndex, though the two Analyze
        /// ones are not, so adding or moving a group usually means editing both chains.
        /// </summary>
        public GuiGroups GuiGroupIndex
        {
            get
            {
                if (Id == Guid.Parse("7d62b81d-8ac1-4308-9783-56fc4394dbca")) // Access
                {
                    return GuiGroups.System;
                }
                if (Id == Guid.Parse("63E9D7A4-D648-4316-9CDA-A6D87D0994D2")) // Direct Access
                {
                    return GuiGroups.System;
                }
                // Users, Numbers and Messaging Groups
                if (Id == Guid.Parse("74EB1F66-6522-4105-AD44-3BF8E8599C4E"))
                {
                    return GuiGroups.UsersNumbersAndMessagingGroups;
                }
                if (Id == Guid.Parse("90B2B9C1-BC2B-462C-AB49-99AB5C3EC0E0"))
                {
                    return GuiGroups.UsersNumbersAndMessagingGroups;
                }
                if (Id == Guid.Parse("15937544-4E17-46A5-A180-12FC57D60848"))
                {
                    return GuiGroups.UsersNumbersAndMessagingGroups;
                }
                // Assignment
                if (Id == Guid.Parse("82BA5A5E-09EF-4A7E-AC62-A18FFFA33BB0"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("1F6324D6-38B8-4378-BFB6-E98A1621757A"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("F3BA786F-F0AA-4750-812D-80A63B3FDA06"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("53B8A370-091F-4F48-8B4A-313025C6BCBC"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("afac33b8-4c7f-4074-9440-1aa9f962b21c"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("BDAB6CA4-D895-4513-84B4-DB0075B8EB9D"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("49B1EBEE-B670-461B-BB3A-2CD89297F588"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("2C3B7541-0D8D-4FEF-A41D-9C542030EDC2"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("A7D80877-3975-4EC2-889A-06500FE38CB7"))
                {
                    return GuiGroups.Assignment;
                }
                if (Id == Guid.Parse("C9A4A22D-2B62-42A4-96AF-0DC9C2FC4D9C"))
                {
                    return GuiGroups.Assignment;
                }
                // View
                if (Id == Guid.Parse("281D5028-D215-4898-AE18-70E58EA45769"))
                {
                    return GuiGroups.View;
                }
                if (Id == Guid.Parse("4FBB0F6E-B0BB-4108-8D90-67B1FD65A7F9"))
                {
                    return GuiGroups.View;
                }
                if (Id == Guid.Parse("C80930BC-7A95-4399-AEBE-9A492784F7FE"))
                {
                    return GuiGroups.View;
                }
                // Analyze
                if (Id == Guid.Parse("7DAA16DA-95A9-4493-9D2E-F17AA5A66A08"))
                {
                    return GuiGroups.Analyze;
                }
                if (Id == Guid.Parse("116642B6-8250-4366-9635-C6CA55467DB7"))
                {
                    return GuiGroups.Analyze;
                }
                // Alert Trac
                if (Id == Guid.Parse("D3850959-C874-4532-B96D-D21024DF55B7"))
                {
                    return GuiGroups.AlertTrac;
                }
                if (Id == Guid.Parse("B40C7868-603A-4538-A6EC-4157C18A53F8"))
                {
                    return GuiGroups.AlertTrac;
                }
                if (Id == Guid.Parse("FEF8D030-84F5-4AB7-8AE0-E3EC65761589"))
                {
                    return GuiGroups.AlertTrac;
                }
                // Task
                if (Id == Guid.Parse("630532C3-4ABD-4CB4-A7B7-B044708EFB01"))
                {
                    return GuiGroups.Task;
                }
                if (Id == Guid.Parse("24D7A12E-EE1D-4FF8-8D87-254A53D418FF"))
                {
                    return GuiGroups.Task;
                }
                if (Id == Guid.Parse("60A45ED0-D278-4248-A77D-1EC4E1CC987B"))
                {
                    return GuiGroups.Task;
                }
                if (Id == Guid.Parse("A877FE18-E642-423B-9BD4-631F6B10ECD4"))
                {
                    return GuiGroups.Task;
                }
                if (Id == Guid.Parse("FC4F86C0-C3A1-4C7C-AEE2-CE7BC8336D68"))
                {
                    return GuiGroups.Task;
                }
                if (Id == Guid.Parse("9DC42C63-1001-49A2-AB70-77BAC8268F95"))
                {
                    return GuiGroups.Task;
                }
                // SmartSense
                if (Id == Guid.Parse("9D4BDAEF-DDD0-4422-BFC4-C4F01A189A66"))
                {
                    return GuiGroups.SmartSense;
                }
                if (Id == Guid.Parse("4D048C87-5FA6-4516-9950-17EEC1B2AB6B"))
                {
                    return GuiGroups.SmartSense;
                }
                if (Id == Guid.Parse("13BDA8B5-174C-46CF-AC8A-3BA937A630C0"))
                {
                    return GuiGroups.SmartSense;
                }

                //Unite Axess
                if (Id == Guid.Parse("DF9AF942-BEF1-4F92-80DB-29DA13823F7B"))
                {
                    return GuiGroups.UniteAxess;
                }

                if (Id == Guid.Parse("A11D9F18-7236-4A69-B64A-380BF187119D"))
                {
                    return GuiGroups.UniteAxess;
                }

                if (Id == Guid.Parse("B47F6504-4C5D-43F9-B4D5-2DE4BE30EAF6"))
                {
                    return GuiGroups.UniteAxess;
                }

                if (Id == Guid.Parse("FA504A43-98C5-4EFE-BD7A-2D264FF007FE"))
                {
                    return GuiGroups.UniteAxess;
                }

                if (Id == Guid.Parse("ABC567D4-E8FB-4C5C-96D2-D18D6BCBC3F9"))
                {
                    return GuiGroups.UniteAxess;
                }

                if (Id == Guid.Parse("7CFDF15A-44C5-4704-9A77-A4891DD0550E"))
                {
                    return GuiGroups.UniteAxess;
                }

                if (Id == Guid.Parse("6DD7F511-6094-46CB-9FF2-D22D231B676C"))
                {
                    return GuiGroups.UniteAxess;
                }

                // Third party groups
                if (Kind == GroupKind.ThirdParty)
                {
                    // Only reached by a ThirdParty group that matched no GUID above. With
                    // ThirdPartyGuiSectionSortOrder 4 the cast gives (GuiGroups)3004, which no
                    // member names, so each distinct offset forms its own section.
                    return (GuiGroups)((int)GuiGroups.ThirdParty + ThirdPartyGuiSectionSortOrder);
                }

                // Default
                return GuiGroups.Other;
            }
        }

        /// <summary>
        /// Gives the position of the group inside its GuiGroupIndex section, found by a second
        /// chain of GUID tests. Numbers restart at 1 in every section, so the value only orders
        /// groups that share a section. The two Analyze GUIDs are not tested here. Those groups
        /// therefore get -1, like any unmatched group that is not ThirdParty.
        /// </summary>
        public int SortIndex
        {
            get
            {
                // Access
                if (Id == Guid.Parse("7d62b81d-8ac1-4308-9783-56fc4394dbca"))
                {
                    return 1;
                }
                if (Id == Guid.Parse("63E9D7A4-D648-4316-9CDA-A6D87D0994D2"))
                {
                    return 2;
                }
                // Users, Numbers and Messaging Groups
                if (Id == Guid.Parse("74EB1F66-6522-4105-AD44-3BF8E8599C4E"))
                {
                    return 1;
                }
                if (Id == Guid.Parse("90B2B9C1-BC2B-462C-AB49-99AB5C3EC0E0"))
                {
                    return 2;
                }
                if (Id == Guid.Parse("15937544-4E17-46A5-A180-12FC57D60848"))
                {
                    return 3;
                }
                // Assignment
                if (Id == Guid.Parse("82BA5A5E-09EF-4A7E-AC62-A18FFFA33BB0"))
                {
                    return 1;
                }
                if (Id == Guid.Parse("1F6324D6-38B8-4378-BFB6-E98A1621757A"))
                {
                    return 2;
                }
                if (Id == Guid.Parse("F3BA786F-F0AA-4750-812D-80A63B3FDA06"))
                {
                    return 3;
                }
                if (Id == Guid.Parse("53B8A370-091F-4F48-8B4A-313025C6BCBC"))
                {
                    return 4;
                }
                if (Id == Guid.Parse("afac33b8-4c7f-4074-9440-1aa9f962b21c"))
                {
                    return 5;
                }
                if (Id == Guid.Parse("BDAB6CA4-D895-4513-84B4-DB0075B8EB9D"))
                {
                    return 6;
                }
                if (Id == Guid.Parse("49B1EBEE-B670-461B-BB3A-2CD89297F588"))
                {
                    return 7;
                }
                if (Id == Guid.Parse("A7D80877-3975-4EC2-889A-06500FE38CB7"))
                {
                    return 8;
                }
                if (Id == Guid.Parse("C9A4A22D-2B62-42A4-96AF-0DC9C2FC4D9C"))
                {
                    return 9;
                }
                if (Id == Guid.Parse("2C3B7541-0D8D-4FEF-A41D-9C542030EDC2"))
                {
                    // 2C3B7541 sorts last in Assignment with 10, even though GuiGroupIndex tests
                    // it before A7D80877 and C9A4A22D.
                    return 10;
                }
                // View
                if (Id == Guid.Parse("281D5028-D215-4898-AE18-70E58EA45769"))
                {
                    return 1;
                }
                if (Id == Guid.Parse("4FBB0F6E-B0BB-4108-8D90-67B1FD65A7F9"))
                {
                    return 2;
                }
                if (Id == Guid.Parse("C80930BC-7A95-4399-AEBE-9A492784F7FE"))
                {
                    return 3;
                }
                // Alert Trac
                if (Id == Guid.Parse("D3850959-C874-4532-B96D-D21024DF55B7"))
                {
                    return 1;
                }
                if (Id == Guid.Parse("B40C7868-603A-4538-A6EC-4157C18A53F8"))
                {
                    return 2;
                }
                if (Id == Guid.Parse("FEF8D030-84F5-4AB7-8AE0-E3EC65761589"))
                {
                    return 3;
                }
                // Task
                if (Id == Guid.Parse("630532C3-4ABD-4CB4-A7B7-B044708EFB01"))
                {
                    return 1;
                }
                if (Id == Guid.Parse("24D7A12E-EE1D-4FF8-8D87-254A53D418FF"))
                {
                    return 2;
                }
                if (Id == Guid.Parse("60A45ED0-D278-4248-A77D-1EC4E1CC987B"))
                {
                    return 3;
                }
                if (Id == Guid.Parse("A877FE18-E642-423B-9BD4-631F6B10ECD4"))
                {
                    return 4;
                }
                if (Id == Guid.Parse("FC4F86C0-C3A1-4C7C-AEE2-CE7BC8336D68"))
                {
                    return 5;
                }
                if (Id == Guid.Parse("9DC42C63-1001-49A2-AB70-77BAC8268F95"))
                {
                    return 6;
                }
                // SmartSense
                if (Id == Guid.Parse("9D4BDAEF-DDD0-4422-BFC4-C4F01A189A66"))
                {
                    // SmartSense positions run opposite to the order of the tests, so 13BDA8B5
                    // comes first and 9D4BDAEF last.
                    return 3;
                }
                if (Id == Guid.Parse("4D048C87-5FA6-4516-9950-17EEC1B2AB6B"))
                {
                    return 2;
                }
                if (Id == Guid.Parse("13BDA8B5-174C-46CF-AC8A-3BA937A630C0"))
                {
                    return 1;
                }

                // Unite Axess
                if (Id == Guid.Parse("DF9AF942-BEF1-4F92-80DB-29DA13823F7B"))
                {
                    return 1;
                }

                if (Id == Guid.Parse("A11D9F18-7236-4A69-B64A-380BF187119D"))
                {
                    return 2;
                }

                if (Id == Guid.Parse("B47F6504-4C5D-43F9-B4D5-2DE4BE30EAF6"))
                {
                    return 3;
                }

                if (Id == Guid.Parse("FA504A43-98C5-4EFE-BD7A-2D264FF007FE"))
                {
                    return 4;
                }

                if (Id == Guid.Parse("ABC567D4-E8FB-4C5C-96D2-D18D6BCBC3F9"))
                {
                    return 5;
                }

                if (Id == Guid.Parse("7CFDF15A-44C5-4704-9A77-A4891DD0550E"))
                {
                    return 6;
                }

                if (Id == Guid.Parse("6DD7F511-6094-46CB-9FF2-D22D231B676C"))
                {
                    return 7;
                }

                // Third party groups
                if (Kind == GroupKind.ThirdParty)
                {
                    // Third-party groups are ordered by ThirdPartySortOrder. This is a separate
                    // value from the ThirdPartyGuiSectionSortOrder that chose their section in
                    // GuiGroupIndex.
                    return ThirdPartySortOrder;
                }

                // Default
                return -1;
            }
        }

        /// <summary>
        /// Keeps the sequence reference exactly as assigned, so later changes inside a mutable
        /// source collection show through without any notification.
        /// </summary>
        public IEnumerable<RoleAssociationModel> RoleAssociations
        {
            get
            {
                return roleAssociations;
            }
            set
            {
                roleAssociations = value;
                OnPropertyChanged(() => RoleAssociations);
            }
        }

        public ServerEndpointModel ServerEndpoint
        {
            get { return serverEndpoint; }
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

        /// <summary>
        /// Members carry implicit values in declaration order, so Other is 0 and is the Kind of any
        /// model whose Kind was never set. Inserting a member in the middle renumbers all that
        /// follow it.
        /// </summary>
        public enum GroupKind
        {
            /// <summary>
            /// Group that are not of some other special kind.
            /// </summary>
            Other, // *(NOT VALID)*

            /// <summary>
            /// Groups that are setup through UniteConfig and not possible to change/delete by the user other than the
            /// selection of Role Associations linked to the group.
            /// </summary>
            Predefined, // *(UniteConfig)*

            /// <summary>
            /// Groups intended to be hidden through GUI filtration are deliberately the same 
            /// as predefined ones except that they are *NOT* to be rendered on the GUI.
            /// This allows for them to be changed/deleted without affecting the UI GUI Level.
            /// </summary>
            Hidden, // *(UniteConfig)*

            /// <summary>
            /// Groups that are never to be modified. They are automatically assigned / revoked by the licensing system according to the current license.
            /// </summary>
            License, // *(setup through Unite License)*

            /// <summary>
            /// Groups set up through Unite Manager. It is possible to create, modify, and delete this type of group.
            /// </summary>
            Custom // *(Unite Manager)*,
            ,
            /// <summary>
            /// Groups used by third party systems.
            /// </summary>
            ThirdParty,
            /// <summary>
            /// Names callers use; they have no data-contract counterpart.
            /// </summary>
            Access,
            CustomRights,
            Group,
            Implicit,
            Implied,
            Licensing,
            OpenId,
            UserRights
        }

        /// <summary>
        /// Plain auto-property with no change notification. It decides whether GuiGroupIndex and
        /// SortIndex use the third-party values and whether ThirdPartyGuiSectionName returns its
        /// stored text.
        /// </summary>
        public GroupKind Kind { get; set; }

        /// <summary>
        /// Gets or sets the CustomGroupChildrenIds. Only use the list of ids for Custom Groups with UpdateAccessRightGroup service call.
        /// </summary>
        public virtual IEnumerable<Guid> CustomGroupChildrenIds { get; set; }

        /// <summary>
        /// Setting this notifies CustomGroupChildren only, although CustomGroupChildrenNames is
        /// computed from the same field. The setter also leaves CustomGroupChildrenIds as it was.
        /// </summary>
        public IEnumerable<AccessRightGroupModel> CustomGroupChildren
        {
            get
            {
                return customGroupChildren;
            }
            set
            {
                customGroupChildren = value;
                OnPropertyChanged(() => CustomGroupChildren);
            }
        }

        /// <summary>
        /// Sorts the child names by Name and joins them with " ● ", so children named B and A give
        /// "A ● B". An empty list gives an empty string, and the field passes through NullAsEmpty
        /// before sorting.
        /// </summary>
        public string CustomGroupChildrenNames => string.Join(" ● ", customGroupChildren.NullAsEmpty().OrderBy(c => c.Name).Select(c => c.Name));

        /// <summary>
        /// The getter hides the stored name unless Kind is ThirdParty: any other kind reads as an
        /// empty string, while a ThirdParty group with no name set reads as null. The stored text
        /// survives a change of Kind. The setter notifies only when the new text differs by ordinal
        /// string comparison.
        /// </summary>
        public string ThirdPartyGuiSectionName
        {
            get
            {
                if (Kind != GroupKind.ThirdParty)
                {
                    return string.Empty;
                }
                return thirdPartyGuiSectionName;
            }
            set
            {
                if (thirdPartyGuiSectionName != value)
                {
                    thirdPartyGuiSectionName = value;
                    OnPropertyChanged(() => ThirdPartyGuiSectionName);
                }
            }
        }

        /// <summary>
        /// Notifies only when the value actually changes. It is the SortIndex reported for
        /// ThirdParty groups that match no known GUID.
        /// </summary>
        public int ThirdPartySortOrder
        {
            get
            {
                return thirdPartySortOrder;
            }
            set
            {
                if (thirdPartySortOrder != value)
                {
                    thirdPartySortOrder = value;
                    OnPropertyChanged(() => ThirdPartySortOrder);
                }
            }
        }

        /// <summary>
        /// Offset added to GuiGroups.ThirdParty to form a third-party group's section in
        /// GuiGroupIndex. It raises no change notification.
        /// </summary>
        public int ThirdPartyGuiSectionSortOrder { get; set; }

        /// <summary>
        /// Formats the name followed by the id in parentheses. A null Name leaves the text starting
        /// with a space before the parenthesis.
        /// </summary>
        public override string ToString()
        {
            return $"{Name} ({Id})";
        }
    }
}
