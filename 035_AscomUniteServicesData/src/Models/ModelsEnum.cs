namespace Ascom.Unite.Services.Data.Models {

    public enum WorkShiftKindEnum {
        Dynamic,
        Static
    }

    /// <summary>
    /// Values are explicit so a stored blob kind keeps its meaning; add new formats with new
    /// numbers rather than renumbering.
    /// </summary>
    internal enum UserAssignmentBlobKind : int {
        Protobuf = 1,
    }

    /// <summary>
    /// Numbered from 1, so a zero value matches no defined kind.
    /// </summary>
    enum NumberEntityKind {
        /// <summary>
        /// Motorola radio device address. It contains the personID (number 1 of 16777216 possible).
        /// </summary>
        DeviceAddress = 1,
        /// <summary>
        /// Motorola radio group id. It contains the groupID (number 1 of 255 possible).
        /// </summary>
        MessagingGroup = 2
    }

    /// <summary>
    /// Values are explicit and may be stored, so existing numbers should not be reordered or
    /// reused.
    /// </summary>
    public enum SettingKindEnum {
        /// <summary>
        /// String type setting.
        /// </summary>
        String = 0,
        /// <summary>
        /// Integer type setting.
        /// </summary>
        Int = 1,
        /// <summary>
        /// Enum String type setting.
        /// </summary>
        Enum = 2,
        /// <summary>
        /// Group type setting.
        /// </summary>
        Group = 3,
        /// <summary>
        /// Readonly type setting (cannot write).
        /// </summary>
        ReadOnly = 4
    }

    /// <summary>
    /// Members rely on implicit numbering from zero; inserting or reordering members changes the
    /// values of later ones.
    /// </summary>
    public enum DataLinkKindEnum {
        DeleteAllowed,
        DeleteSupportedApiSupplied,
        DeleteNotAllowed
    }

    /// <summary>
    /// Implicit numbering from zero, so add new strategies only at the end.
    /// </summary>
    public enum WorkShiftStrategyEnum {
        Dynamic,
        Basic,
        Static,
        Role,
        RoleV2Static, 
        RoleV2Dynamic
    }
}
