/*
 * Plain row classes that receive stored procedure results rather than map tables. Unlike the
 * entity classes beside them, they carry no key, schema or concurrency attributes. One row type
 * holds user fields from the Active Directory sync, and the other flattens messaging groups
 * together with their members.
 */
using System;

namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// A row of StoredProcedureHelper.GetSyncActiveDirectoryUsers; the *AlreadyExistInDatabase
    /// flags are filled in afterwards (1 = conflict).
    /// </summary>
    public class SyncActiveDirectoryUserQueryResult
    {
        public int Id { get; set; }
        public string UserName { get; set; }
        public string SidAd { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Initials { get; set; }
        public string EmployeeId { get; set; }
        public string Email { get; set; }
        public string Title { get; set; }
        public string CallId { get; set; }
        public string NumberAddress { get; set; }
        public int? DeviceTypeWithCategoryId { get; set; }
        public int? SecondaryDeviceTypeWithCategoryId { get; set; }
        public string SecondaryNumberAddress { get; set; }
        public string Pin { get; set; }
        public string SipId { get; set; }
        public string SipPassword { get; set; }
        public int Status { get; set; }
        public string StatusDescription { get; set; }
        public DateTime? LastImport { get; set; }
        public string PasswordHash { get; set; }
        public string PasswordSalt { get; set; }
        public string NumericalUserId { get; set; }
        /// <summary>
        /// Single ids here, such as AdGroupId, OrganizationId, AccessRightGroupId and
        /// SettingsGroupId, stand where the SyncActiveDirectoryUser entity has collections, so a
        /// row carries at most one of each.
        /// </summary>
        public int? AdGroupId { get; set; }
        /// <summary>
        /// HasImage is an int rather than a bool or the image bytes; SyncActiveDirectoryUser keeps
        /// the image itself in Thumbnail.
        /// </summary>
        public int HasImage { get; set; }
        public int ActiveDirectoryGroupId { get; set; }
        public int? OrganizationId { get; set; }
        public Guid? AccessRightGroupId { get; set; }
        public int? SettingsGroupId { get; set; }
        public int? DefaultSharedDeviceTypeWithCategory { get; set; }
        /// <summary>
        /// All six conflict flags are ints rather than bools, so callers compare them against
        /// numbers.
        /// </summary>
        public int SidAlreadyExistInDatabase { get; set; }
        public int UsernameAlreadyExistInDatabase { get; set; }
        public int UserWithCallIdAlreadyExistInDatabase { get; set; }
        public int DeviceWithCallIdAlreadyExistInDatabase { get; set; }
        public int SecondaryDeviceWithCallIdAlreadyExistInDatabase { get; set; }
        public int NumericalUserIdAlreadyExistInDatabase { get; set; }
    }

    /// <summary>
    /// A row of StoredProcedureHelper.GetSequentialGroupMembersForModules.
    /// </summary>
    public class SequentialGroupMembersQueryResult
    {
        /// <summary>
        /// Group columns and member columns share one flat row with no nested member list, so
        /// building a group with its members means grouping rows on the group columns.
        /// </summary>
        public int MessagingGroupModuleId { get; set; }
        public string ModuleMessagingGroupId { get; set; }
        public string MessagingGroupCallId { get; set; }
        public string MessagingGroupDescription { get; set; }
        public bool MessagingGroupPermitDiversion { get; set; }
        public string ModuleMessagingGroupMemberId { get; set; }
        public string MemberPrefix { get; set; }
        public string MemberCallId { get; set; }
    }
}
