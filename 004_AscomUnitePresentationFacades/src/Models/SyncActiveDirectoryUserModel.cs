/*
 * Holds one user record for a directory import: identity and contact strings, credential strings,
 * id lists for organizations, groups and device types, the import status, and flags for conflicts
 * with stored data. Every setter except ExtraDevices returns early when the new value equals the
 * old one. Strings compare by content, while the list properties compare by reference. A list
 * changed in place therefore raises nothing, and only assigning a different list instance
 * notifies.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  public class SyncActiveDirectoryUserModel : TimestampModel
  {
    #region Private Fields

    private int id;
    private int activeDirectoryGroupId;
    private string userName;
    private string pin;
    private string passwordHash;
    private string passwordSalt;
    private string sidAd;
    private string firstName;
    private string middleName;
    private string lastName;
    private string initials;
    private string employeeId;
    private string email;
    private string title;
    private string callId;
    private string numberAddress;
    private SyncActiveDirectoryUserImportStateModel status;
    private string statusDescription;
    private DateTime? lastImport;
    /// <summary>
    /// Backs DeviceTypeWithCategory; null means that no device type value has been set.
    /// </summary>
    private int? deviceTypeWithCategoryId;
    /// <summary>
    /// Backs Organizations. The next list fields back ActiveDirectoryGroups,
    /// DefaultSharedDeviceTypeWithCategoryIds and SettingsGroups, whose names differ from these
    /// fields.
    /// </summary>
    private List<int> defaultOrganizationIds;
    private List<int> activeDirectoryGroups;
    private List<int> defaultSharedDeviceTypesWithCategory;
    private List<int> settingsGroupIds;
    /// <summary>
    /// None of the list fields is initialised, so each list property returns null until a list is
    /// assigned.
    /// </summary>
    private List<int> competenceCredentialIds;
    private string competenceTitle;
    private bool sidAlreadyExistInDatabase;
    private bool usernameAlreadyExistInDatabase;
    private bool userWithCallIdAlreadyExistInDatabase;
    private bool deviceWithCallIdAlreadyExistInDatabase;
    /// <summary>
    /// Holds Guid ids, unlike the int id lists above.
    /// </summary>
    private List<Guid> accessRightGroups;
    private bool hasImage;
    private string numericalUserId;
    private bool numericalUserIdAlreadyExistInDatabase;

    #endregion Private Fields

    #region Public Properties

    public int Id
    {
      get
      {
        return this.id;
      }

      set
      {
        // The early return skips both the store and the notification, so writing the same id again
        // is silent.
        if (value == this.id)
        {
          return;
        }

        this.id = value;
        this.OnPropertyChanged(() => this.Id);
      }
    }

    public int ActiveDirectoryGroupId
    {
      get
      {
        return this.activeDirectoryGroupId;
      }

      set
      {
        if (value == this.activeDirectoryGroupId)
        {
          return;
        }

        this.activeDirectoryGroupId = value;
        this.OnPropertyChanged(() => this.ActiveDirectoryGroupId);
      }
    }

    public string UserName
    {
      get
      {
        return this.userName;
      }

      set
      {
        // String == compares content with case, so changing "abc" to "ABC" notifies, while an
        // equal string built elsewhere does not.
        if (value == this.userName)
        {
          return;
        }

        this.userName = value;
        this.OnPropertyChanged(() => this.UserName);
      }
    }

    public string Pin
    {
      get
      {
        return this.pin;
      }

      set
      {
        // Null and empty differ here: going from null to "" passes the check and notifies.
        if (value == this.pin)
        {
          return;
        }

        this.pin = value;
        this.OnPropertyChanged(() => this.Pin);
      }
    }

    public string PasswordHash
    {
      get
      {
        return this.passwordHash;
      }

      set
      {
        // The value is stored exactly as given; this setter neither hashes nor validates it, it
        // only compares and notifies.
        if (value == this.passwordHash)
        {
          return;
        }

        this.passwordHash = value;
        this.OnPropertyChanged(() => this.PasswordHash);
      }
    }

    public string PasswordSalt
    {
      get
      {
        return this.passwordSalt;
      }

      set
      {
        // The salt is kept apart from PasswordHash; setting one never changes the other or
        // notifies for it.
        if (value == this.passwordSalt)
        {
          return;
        }

        this.passwordSalt = value;
        this.OnPropertyChanged(() => this.PasswordSalt);
      }
    }

    public string SidAd
    {
      get
      {
        return this.sidAd;
      }

      set
      {
        // The comparison is case-sensitive, so two spellings of one identifier that differ only in
        // letter case count as a change.
        if (value == this.sidAd)
        {
          return;
        }

        this.sidAd = value;
        this.OnPropertyChanged(() => this.SidAd);
      }
    }

    public string FirstName
    {
      get
      {
        return this.firstName;
      }

      set
      {
        if (value == this.firstName)
        {
          return;
        }

        this.firstName = value;
        this.OnPropertyChanged(() => this.FirstName);
      }
    }

    public string MiddleName
    {
      get
      {
        return this.middleName;
      }

      set
      {
        if (value == this.middleName)
        {
          return;
        }

        this.middleName = value;
        this.OnPropertyChanged(() => this.MiddleName);
      }
    }

    public string LastName
    {
      get
      {
        return this.lastName;
      }

      set
      {
        if (value == this.lastName)
        {
          return;
        }

        this.lastName = value;
        this.OnPropertyChanged(() => this.LastName);
      }
    }

    public string Initials
    {
      get
      {
        return this.initials;
      }

      set
      {
        if (value == this.initials)
        {
          return;
        }

        this.initials = value;
        this.OnPropertyChanged(() => this.Initials);
      }
    }

    public string EmployeeId
    {
      get
      {
        return this.employeeId;
      }

      set
      {
        if (value == this.employeeId)
        {
          return;
        }

        this.employeeId = value;
        this.OnPropertyChanged(() => this.EmployeeId);
      }
    }

    public string Email
    {
      get
      {
        return this.email;
      }

      set
      {
        if (value == this.email)
        {
          return;
        }

        this.email = value;
        this.OnPropertyChanged(() => this.Email);
      }
    }

    public string Title
    {
      get
      {
        return this.title;
      }

      set
      {
        if (value == this.title)
        {
          return;
        }

        this.title = value;
        this.OnPropertyChanged(() => this.Title);
      }
    }

    public string CallId
    {
      get
      {
        return this.callId;
      }

      set
      {
        // Nothing here ties CallId to the CallId conflict flags, so setting it leaves those flags
        // unchanged.
        if (value == this.callId)
        {
          return;
        }

        this.callId = value;
        this.OnPropertyChanged(() => this.CallId);
      }
    }

    public string NumberAddress
    {
      get
      {
        return this.numberAddress;
      }

      set
      {
        // This is independent of the NumberAddress on each entry in ExtraDevices; changing one
        // does not update the others.
        if (value == this.numberAddress)
        {
          return;
        }

        this.numberAddress = value;
        this.OnPropertyChanged(() => this.NumberAddress);
      }
    }

    public SyncActiveDirectoryUserImportStateModel Status
    {
      get
      {
        return this.status;
      }

      set
      {
        // Compared with ==, so the equality of the status type decides whether a new status
        // notifies.
        if (value == this.status)
        {
          return;
        }

        this.status = value;
        this.OnPropertyChanged(() => this.Status);
      }
    }

    public DateTime? LastImport
    {
      get
      {
        return this.lastImport;
      }

      set
      {
        // Nullable Equals treats two nulls as equal and otherwise compares DateTime values by
        // ticks alone, so the same instant with a different Kind does not notify.
        if (value.Equals(this.lastImport))
        {
          return;
        }

        this.lastImport = value;
        this.OnPropertyChanged(() => this.LastImport);
      }
    }

    public int? DeviceTypeWithCategory
    {
      get
      {
        return this.deviceTypeWithCategoryId;
      }

      set
      {
        // Object.Equals on boxed nullables: two nulls box to null and count as equal, 5 and 5
        // compare by value, and null against 5 notifies.
        if (Equals(value, this.deviceTypeWithCategoryId))
        {
          return;
        }

        // The notification names the property DeviceTypeWithCategory, while the field keeps the Id
        // suffix.
        this.deviceTypeWithCategoryId = value;
        this.OnPropertyChanged(() => this.DeviceTypeWithCategory);
      }
    }

    public List<int> DefaultSharedDeviceTypeWithCategoryIds
    {
      get
      {
        return this.defaultSharedDeviceTypesWithCategory;
      }

      set
      {
        // List<int> does not override Equals, so this is a reference check; a new list holding the
        // same ids still notifies.
        if (Equals(value, this.defaultSharedDeviceTypesWithCategory))
        {
          return;
        }

        this.defaultSharedDeviceTypesWithCategory = value;
        this.OnPropertyChanged(() => this.DefaultSharedDeviceTypeWithCategoryIds);
      }
    }

    /// <summary>
    /// This property is virtual, as are the next three list properties, so a derived type may
    /// replace both the getter and this change check.
    /// </summary>
    public virtual List<int> Organizations
    {
      get
      {
        return this.defaultOrganizationIds;
      }

      set
      {
        if (Equals(value, this.defaultOrganizationIds))
        {
          return;
        }

        this.defaultOrganizationIds = value;
        this.OnPropertyChanged(() => this.Organizations);
      }
    }

    public virtual List<int> SettingsGroups
    {
      get
      {
        return this.settingsGroupIds;
      }

      set
      {
        if (Equals(value, this.settingsGroupIds))
        {
          return;
        }

        this.settingsGroupIds = value;
        this.OnPropertyChanged(() => this.SettingsGroups);
      }
    }

    public virtual List<int> CompetenceCredentialIds
    {
      get
      {
        return this.competenceCredentialIds;
      }

      set
      {
        // Assigning null while the field is already null returns early, since Equals(null, null)
        // is true.
        if (Equals(value, this.competenceCredentialIds))
        {
          return;
        }

        this.competenceCredentialIds = value;
        this.OnPropertyChanged(() => this.CompetenceCredentialIds);
      }
    }

    public virtual List<int> ActiveDirectoryGroups
    {
      get
      {
        return this.activeDirectoryGroups;
      }

      set
      {
        // This list is separate from ActiveDirectoryGroupId; assigning the list does not change
        // that single id, and setting the id does not change the list.
        if (Equals(value, this.activeDirectoryGroups))
        {
          return;
        }

        this.activeDirectoryGroups = value;
        this.OnPropertyChanged(() => this.ActiveDirectoryGroups);
      }
    }

    public List<Guid> AccessRightGroups
    {
      get
      {
        return this.accessRightGroups;
      }

      set
      {
        // A reference check, as for the int lists. The list is stored as given rather than copied,
        // so later edits by the caller show through this property.
        if (Equals(value, this.accessRightGroups))
        {
          return;
        }

        this.accessRightGroups = value;
        this.OnPropertyChanged(() => this.AccessRightGroups);
      }
    }

    public string CompetenceTitle
    {
      get
      {
        return this.competenceTitle;
      }

      set
      {
        // Object.Equals calls string equality here, so the result matches the == used by the other
        // string setters.
        if (Equals(value, this.competenceTitle))
        {
          return;
        }

        this.competenceTitle = value;
        this.OnPropertyChanged(() => this.CompetenceTitle);
      }
    }

    public bool SidAlreadyExistInDatabase
    {
      get
      {
        return this.sidAlreadyExistInDatabase;
      }

      set
      {
        // bool.Equals gives the same result as ==. The next three AlreadyExistInDatabase flags and
        // HasImage use the same check, while NumericalUserIdAlreadyExistInDatabase uses ==.
        if (value.Equals(this.sidAlreadyExistInDatabase))
        {
          return;
        }

        this.sidAlreadyExistInDatabase = value;
        this.OnPropertyChanged(() => this.SidAlreadyExistInDatabase);
      }
    }

    public bool UsernameAlreadyExistInDatabase
    {
      get
      {
        return this.usernameAlreadyExistInDatabase;
      }

      set
      {
        if (value.Equals(this.usernameAlreadyExistInDatabase))
        {
          return;
        }

        this.usernameAlreadyExistInDatabase = value;
        this.OnPropertyChanged(() => this.UsernameAlreadyExistInDatabase);
      }
    }

    public bool UserWithCallIdAlreadyExistInDatabase
    {
      get
      {
        return this.userWithCallIdAlreadyExistInDatabase;
      }

      set
      {
        if (value.Equals(this.userWithCallIdAlreadyExistInDatabase))
        {
          return;
        }

        this.userWithCallIdAlreadyExistInDatabase = value;
        this.OnPropertyChanged(() => this.UserWithCallIdAlreadyExistInDatabase);
      }
    }

    public bool DeviceWithCallIdAlreadyExistInDatabase
    {
      get
      {
        return this.deviceWithCallIdAlreadyExistInDatabase;
      }

      set
      {
        if (value.Equals(this.deviceWithCallIdAlreadyExistInDatabase))
        {
          return;
        }

        this.deviceWithCallIdAlreadyExistInDatabase = value;
        this.OnPropertyChanged(() => this.DeviceWithCallIdAlreadyExistInDatabase);
      }
    }

    public bool HasImage
    {
      get
      {
        return this.hasImage;
      }

      set
      {
        if (value.Equals(this.hasImage))
        {
          return;
        }

        this.hasImage = value;
        this.OnPropertyChanged(() => this.HasImage);
      }
    }

    public string StatusDescription
    {
      get
      {
        return this.statusDescription;
      }

      set
      {
        // The operands are reversed compared with the other string setters; == on strings is
        // symmetric, so the result is the same.
        if (this.statusDescription == value)
        {
          return;
        }

        this.statusDescription = value;
        this.OnPropertyChanged(() => this.StatusDescription);
      }
    }

    public string NumericalUserId
    {
      get
      {
        return this.numericalUserId;
      }

      set
      {
        // NumericalUserId is held as a string, so "007" and "7" count as different values and
        // notify.
        if (this.numericalUserId == value)
        {
          return;
        }

        this.numericalUserId = value;
        this.OnPropertyChanged(() => this.NumericalUserId);
      }
    }

    public bool NumericalUserIdAlreadyExistInDatabase
    {
      get
      {
        return this.numericalUserIdAlreadyExistInDatabase;
      }

      set
      {
        // Uses == on bool, which matches the value.Equals checks of the other flags.
        if (this.numericalUserIdAlreadyExistInDatabase == value)
        {
          return;
        }

        this.numericalUserIdAlreadyExistInDatabase = value;
        this.OnPropertyChanged(() => this.NumericalUserIdAlreadyExistInDatabase);
      }
    }

    /// <summary>
    /// A plain auto-property: assigning it raises no notification and stores the list reference as
    /// given, and it starts as null.
    /// </summary>
    public List<SyncActiveDirectoryUserExtraDeviceModel> ExtraDevices { get; set; }

    #endregion Public Properties
  }
}
