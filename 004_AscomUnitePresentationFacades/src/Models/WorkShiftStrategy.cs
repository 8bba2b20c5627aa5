namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Dynamic is the first member and the default for an unset strategy.
    /// </summary>
    public enum WorkShiftStrategy
    {
        Dynamic,
        Basic,
        Static,
        Role,
        RoleV2Static,
        RoleV2Dynamic,
        GeneralRoles,

        /// <summary>
        /// Names callers use for the strategies above, matched by what their callers do.
        /// Event based (Organizations.AssignmentType.EventBased): calendar based, dated shifts
        /// (Dynamic) or a predefined set of shifts (Static).
        /// </summary>
        Calendar = Dynamic,
        None = Dynamic,
        Undefined = Dynamic,
        Standard = Dynamic,
        FourteenDays = Dynamic,
        TeamBased = Dynamic,
        Fixed = Static,
        TemplateBased = Static,
        StaticAssign = Static,
        AdHoc = Static,
        Base = Static,
        Call = Static,
        Shift = Static,
        Optimized = Static,
        PatientBased = Static,

        /// <summary>
        /// No client (Organizations.AssignmentType.NoClient): no shifts and no assign client; the
        /// server leaves these units out of the assign lists.
        /// </summary>
        Disabled = Basic,
        Noop = Basic,
        OnlyDashboard = Basic,
        WorkSchedule = Basic,
        RoleBasedInvite = Basic,
        SetShiftManually = Basic,
        Manual = Basic,

        /// <summary>
        /// Role based (Organizations.AssignmentType.RoleBased): opens the newer assign screen and
        /// needs the activation and update rights.
        /// </summary>
        RoleBased = Role,
        RoleBasedAssign = Role,
        WorkShiftsWithProfession = Role,
        GroupAssignment = Role,
        DynamicAdvanced = Role,
        WebDefined = Role,

        /// <summary>
        /// Role based V2 (Organizations.AssignmentType.RoleBasedV2): the web assignment with zones and
        /// team messaging groups, with predefined (RoleV2Static) or dated (RoleV2Dynamic) shifts.
        /// </summary>
        TemplateBasedReact = RoleV2Static,
        WebAssign = RoleV2Static,
        WebAssignment = RoleV2Static,
        Autonomous = RoleV2Static,
        OnCallWithRoles = RoleV2Static,
        Ext = RoleV2Static,
        Platoon = RoleV2Static,
        BreakTime = RoleV2Static,
        FreeScheduleNoOverlaps = RoleV2Static,
        GeographicZonesAssignedToPeople = RoleV2Static,
        DraftSchedule = RoleV2Static,
        WebReact = RoleV2Dynamic,
        WebCustom = RoleV2Dynamic,
        WebAssignmentOnShift = RoleV2Dynamic,
        OnCall = RoleV2Dynamic,
        Open = RoleV2Dynamic,
        Day = RoleV2Dynamic,
        PostTask = RoleV2Dynamic,
        FreeSchedulePossibleOverlap = RoleV2Dynamic,
        ShiftRulesPossibleOverlap = RoleV2Dynamic,
        GeographicZonesAssignedToRoles = RoleV2Dynamic,
        SchedulePeriod = RoleV2Dynamic,

        /// <summary>
        /// The general roles of a department or custom organization (sent as Basic).
        /// </summary>
        Full = GeneralRoles,
        SeparateRolesStrategy = GeneralRoles,
        RoleBasedScheduling = GeneralRoles
    }
}
