using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// Members are serialized by name, and the numeric values are fixed; 4 is skipped, so keep
    /// existing numbers when adding members rather than renumbering.
    /// </summary>
    [DataContract]
    public enum ApplicationSettingConstraintTypeEnum
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Ranges = 1,

        [EnumMember]
        IpAddress = 2,

        [EnumMember]
        EmailAddress = 3,

        /// <summary>
        /// There is no member with value 4; a stored or received 4 has no name here and will not
        /// serialize as an EnumMember.
        /// </summary>
        [EnumMember]
        RegExp = 5,

        [EnumMember]
        Enum = 6,

        [EnumMember]
        HostNameList = 7,        

        [EnumMember]
        ObjectArray = 8,

        [EnumMember]
        CheckBoxArray = 9,
                            
        [EnumMember]
        CategoryPageLink = 10,

        [EnumMember]
        CategoryExpanderLink = 11,

        [EnumMember]
        CategoryPopupLink = 12,

        [EnumMember]
        Password = 13,

        [EnumMember]
        StringArray = 14,

        [EnumMember]
        CallId = 15,

        [EnumMember]
        NonExistingCallId = 16,

        /// <summary>
        /// Serialized by member name under DataContract rules, so renaming any member breaks peers
        /// that still send the old name.
        /// </summary>
        [EnumMember]
        OpenIdAuthority = 17,

        [EnumMember]
        JsonStringArray = 18,

        [EnumMember]
        Multiline = 19,

        [EnumMember]
        InnovaphonePbxSoapApiUrl = 20,

        /// <summary>
        /// Other names the presentation uses for the members above; without EnumMember they
        /// serialize under the names above.
        /// </summary>
        NoConstraint = None,
        RangesConstraint = Ranges,
        Integer = Ranges,
        EmailAddressConstraint = EmailAddress,
        RegExpConstraint = RegExp,
        RegularExpressionStringList = JsonStringArray,
        EnumConstraint = Enum,
        IpHostnameArrayConstraint = HostNameList,
        ObjectArrayConstraint = ObjectArray,
        CheckBoxArrayConstraint = CheckBoxArray,
        LinkConstraint = CategoryPageLink,
        ExpandableTextLink = CategoryExpanderLink,
        PasswordConstraint = Password,
        StringArrayConstraint = StringArray,
        UserAndMessagingGroupConstraint = CallId,
        UserOrMessagingGroupConstraint = NonExistingCallId,
        OpenIdAuthorityConstraint = OpenIdAuthority,
        JsonStringArrayConstraint = JsonStringArray,
        MultilineStringConstraint = Multiline,
        SoapUrlConstraint = InnovaphonePbxSoapApiUrl,
    }

    /// <summary>
    /// Values are implicit (0 to 3), so inserting a member above an existing one shifts the numbers
    /// of every later member.
    /// </summary>
    [DataContract]
    public enum ApplicationSettingJsonStringTypeEnum
    {
        [EnumMember]
        String,

        [EnumMember]
        Integer,

        [EnumMember]
        Minutes,

        [EnumMember]
        HoursAndMinutes,
    }

    /// <summary>
    /// Implicit values 0 to 2; add new members only at the end if the numbers are persisted
    /// anywhere.
    /// </summary>
    [DataContract]
    public enum ApplicationSettingMultilineTypeEnum
    {
        [EnumMember]
        NoValidation,

        [EnumMember]
        Xml,

        [EnumMember]
        Json
    }
    
    /// <summary>
    /// Implicit values; reordering changes the number behind each name for any code that casts to
    /// or from int.
    /// </summary>
    [DataContract]
    public enum ApplicationSettingTypeEnum
    {
        [EnumMember]
        Integer,

        [EnumMember]
        String,

        [EnumMember]
        DateTime,

        [EnumMember]
        TimeSpan,

        [EnumMember]
        Boolean
    }

    /// <summary>
    /// Implicit values 0 to 2; only the names travel over DataContract serialization.
    /// </summary>
    [DataContract]
    public enum DataLinkKindEnum
    {
        [EnumMember]
        DeleteAllowed,

        [EnumMember]
        DeleteSupportedApiSupplied,

        [EnumMember]
        DeleteNotAllowed
    }

    /// <summary>
    /// None is placed at 1000, away from the real kinds, so new kinds can take 10 and up without
    /// touching it.
    /// </summary>
    [DataContract]
    public enum DataLinkTypeEnum
    {
        [EnumMember]
        AssignmentArea = 0,

        [EnumMember]
        DeviceAddress = 1,

        [EnumMember]
        Location = 2,

        [EnumMember]
        MessagingGroup = 3,

        [EnumMember]
        Organization = 4,

        [EnumMember]
        User = 5,

        [EnumMember]
        EventKind = 6,

        [EnumMember]
        Integration = 7,

        [EnumMember]
        Event = 8,

        [EnumMember]
        MessageTemplate = 9,

        [EnumMember]
        None = 1000,
    }

    /// <summary>
    /// Values 2 and 4 must stay equal to the matching members of DeviceKindContract, which reuse
    /// them.
    /// </summary>
    [DataContract]
    public enum DeviceAddressKindContract
    {
        [EnumMember]
        Personal = 0,

        [EnumMember]
        Functional = 1,

        [EnumMember]
        SharedWithUserExtension = 2,

        [EnumMember]
        Fixed = 3,

        [EnumMember]
        SharedWithDeviceExtension = 4,
    }

    /// <summary>
    /// Only the shared kinds of DeviceAddressKindContract, with the same numbers, so a cast between
    /// the two keeps its meaning for these values.
    /// </summary>
    [DataContract]
    public enum DeviceKindContract
    {
        [EnumMember]
        SharedWithUserExtension = 2,

        [EnumMember]
        SharedWithDeviceExtension = 4,
    }

    /// <summary>
    /// Numbering differs from DeviceAddressKindContract (1 and 2 here against 2 and 4 there), so
    /// map these by name, not by casting.
    /// </summary>
    [DataContract]
    public enum DeviceShareKindContract
    {
        [EnumMember]
        NotShared = 0,

        [EnumMember]
        SharedWithUserExtension = 1,

        [EnumMember]
        SharedWithDeviceExtension = 2
    }

    /// <summary>
    /// Explicit values; new rules need new numbers, not reuse of 0 or 1.
    /// </summary>
    [DataContract]
    public enum EventKindAssignmentRuleEnum
    {
        [EnumMember]
        Normal = 0,
        [EnumMember]
        Assistance = 1,
    }

    [DataContract]
    public enum IntegrationKindEnum
    {
        /// <summary>
        /// Used for no integration setting.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Used for integration to any Philips Remote Patient Monitoring solutions. 
        /// E.g, IntelliVue Information Center(UDP,for Collective Iv), Patient Data Engine(TCP/SOAP, for Enterprise Iv), Remote Communicator(UDP, for Lifeline Iv), Central Station(UDP/SOAP, for Mobile Iv, CentralStation).
        /// </summary>
        [EnumMember]
        Philips = 1,

        /// <summary>
        /// Used for Rauland Borg
        /// </summary>
        [EnumMember]
        RaulandBorg = 2,

        /// <summary>
        /// Used for GeMedical patient monitoring integration.
        /// It integrates with G. E. Patient Station and NetworkServer software suite for receiving monitors data.
        /// </summary>
        [EnumMember]
        GeMedical = 3,

        /// <summary>
        /// Used for Mindray patient monitoring integration.
        /// It integrates with Mindray Central Monitor(CMS) software.
        /// </summary>
        [EnumMember]
        Mindray = 4,

        /// <summary>
        /// Used for SpaceLabs patient monitoring integration.
        /// It integrated with SpaceLabs Cloud Connect and UCDP software.
        /// </summary>
        [EnumMember]
        Spacelabs = 5,

        /// <summary>
        /// Used for Rauland Telecare integration
        /// </summary>
        [EnumMember]
        TeleCare = 6,

        /// <summary>
        /// Used for NihonKohden patient monitoring integration.
        /// </summary>
        [EnumMember]
        NihonKohden = 7,

        /// <summary>
        /// Used for Telligence-Telergy integration.
        /// </summary>
        [EnumMember]
        TelligenceTelergy = 8,

        /// <summary>
        /// Used for the integration of Hill-Room Navicare.
        /// </summary>
        [EnumMember]
        HillRom = 9,

        /// <summary>
        /// Used for TeleCareConnect integration.
        /// </summary>
        [EnumMember]
        TeleCareConnect = 10,

        /// <summary>
        /// Used for Telligence EHR integration.
        /// </summary>
        [EnumMember]
        Telligence = 11,

        /// <summary>
        /// Used for Real-time Locating-Systems.
        /// </summary>
        [EnumMember]
        RTLS = 12,

        /// <summary>
        /// Used for the renamed contact TeleCareConnect integration.
        /// </summary>
        [EnumMember]
        TeleCareIntegrated = 13,

        /// <summary>
        /// Used for Rauland CustomConnect integration.
        /// </summary>
        [EnumMember]
        CustomConnect = 14,

        /// <summary>
        /// Used for Rauland EHR integration.
        /// </summary>
        [EnumMember]
        EHR = 15,

        /// <summary>
        /// Used for Tyco integration.
        /// </summary>
        [EnumMember]
        Tyco = 16,

        /// <summary>
        /// Used for the renamed Tyco integration
        /// </summary>
        [EnumMember]
        TycoIntegrated = 17,

        /// <summary>
        /// Used for UMS integration
        /// </summary>
        [EnumMember]
        UMS = 18,

        /// <summary>
        /// Used for Innovaphone XPrezzNet integration.
        /// </summary>
        [EnumMember]
        Xprezznet = 19,

        /// <summary>
        /// Used for Hill Rom Infinity Gateway adapter integration.
        /// </summary>
        [EnumMember]
        InfinityGateway = 20,

        /// <summary>
        /// Used for assignment adapter integration.
        /// </summary>
        [EnumMember]
        AssignAdapterIntegration = 21,
    }

    /// <summary>
    /// Numbering differs from SourceLocationTypeEnum (Room is 3 here, 6 there), so convert between
    /// the two by name, never by casting.
    /// </summary>
    [DataContract]
    public enum LocationKind
    {
        [EnumMember]
        Building = 0,

        [EnumMember]
        Floor = 1,

        [EnumMember]
        Corridor = 2,

        [EnumMember]
        Room = 3,

        [EnumMember]
        Toilet = 4,

        [EnumMember]
        Bed = 5,

        [EnumMember]
        DutyArea = 6,

        [EnumMember]
        Custom = 7,

        /// <summary>
        /// The root of a location tree; below Building so every other kind can stand under it.
        /// </summary>
        [EnumMember]
        Site = -1
    }

    /// <summary>
    ///  Multidevice mode. Defines how devices are grouped in main- and extension devices.
    /// </summary>
    public enum MultiDeviceMode
    {
        /// <summary>
        ///  Systemwide setting that is used unless the user sets his own setting.
        /// </summary>
        SystemDefault = 0,

        /// <summary>
        ///  No extension devices will be shown in UI, all calls are sent to the main device.
        /// </summary>
        MainDeviceOnly = 1,

        /// <summary>
        ///  Similar to AllDevices option except that informational devices, such as overheard pagers, are always standalone, no other device will be shared with them.
        /// </summary>
        AllExceptInformational = 2,

        /// <summary>
        ///  All devices will be shown in UI.
        /// </summary>
        AllDevices = 3        
    }

    /// <summary>
    /// Starts at 1, so default(RelationalMapKindEnum), which is 0, is not a named member.
    /// </summary>
    [DataContract]
    public  enum RelationalMapKindEnum
    {
        [EnumMember]
        Department = 1,

        [EnumMember]
        Location = 2,

        [EnumMember]
        Event = 3,
    }

    [DataContract]
    public enum SourceLocationTypeEnum
    {
        /// <summary>
        /// Used for none bed locations, e.g.: corridors or assignment areas.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Used for assignment areas.
        /// These are arbitrary groupings of locations where all the locations in the group 
        /// share a common set of assignment areas (one or more). 
        /// This allows staff to only have to be assigned to the assignment areas 
        /// instead of having to manually assing all the corridors, bed rooms and rooms on each floor that they are responsible for monitoring.
        /// </summary>
        [EnumMember]
        AssignmentArea = 1,

        /// <summary>
        /// What the source location id points at is unknown.
        /// </summary>
        [EnumMember]
        Generic = 2,

        /// <summary>
        /// Used for building locations.
        /// </summary>
        [EnumMember]
        Building = 3,

        /// <summary>
        /// Used for floor locations.
        /// </summary>
        [EnumMember]
        Floor = 4,

        /// <summary>
        /// Used for corridor locations.
        /// </summary>
        [EnumMember]
        Corridor = 5,

        /// <summary>
        /// Used for room locations.
        /// </summary>
        [EnumMember]
        Room = 6,

        /// <summary>
        /// Used for bed locations.
        /// </summary>
        [EnumMember]
        Bed = 7,

        /// <summary>
        /// Used for toilet locations.
        /// </summary>
        [EnumMember]
        Toilet = 8
    }
}
