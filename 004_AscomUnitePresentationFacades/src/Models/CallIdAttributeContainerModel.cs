namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// All the AD attributes that can container the User.CallId.
  /// </summary>
  public enum CallIdAttributeContainerModel
  {
    /// <summary>
    /// None.
    /// </summary>
    None,

    /// <summary>
    /// TelephoneNumber.
    /// </summary>
    TelephoneNumber,

    /// <summary>
    /// PhoneMobilePrimary.
    /// </summary>
    PhoneMobilePrimary,

    /// <summary>
    /// PhoneMobileOther.
    /// </summary>
    PhoneMobileOther,

    /// <summary>
    /// TelexPrimary.
    /// </summary>
    TelexPrimary,

    /// <summary>
    /// PhoneFaxOther.
    /// </summary>
    PhoneFaxOther,

    /// <summary>
    /// PhoneHomeOther.
    /// </summary>
    PhoneHomeOther,

    /// <summary>
    /// PhoneHomePrimary.
    /// </summary>
    PhoneHomePrimary,

    /// <summary>
    /// PhoneIpOther.
    /// </summary>
    PhoneIpOther,

    /// <summary>
    /// PhoneIpPrimary.
    /// </summary>
    PhoneIpPrimary,

    /// <summary>
    /// PhoneIsdnPrimary.
    /// </summary>
    PhoneIsdnPrimary,

    /// <summary>
    /// PhoneOfficeOther.
    /// </summary>
    PhoneOfficeOther,

    /// <summary>
    /// PhonePagerOther.
    /// </summary>
    PhonePagerOther,

    /// <summary>
    /// PhonePagerPrimary.
    /// </summary>
    PhonePagerPrimary,

    /// <summary>
    /// SamAccountName.
    /// </summary>
    SamAccountName,

    /// <summary>
    /// UserPrincipalName.
    /// </summary>
    UserPrincipalName,

    /// <summary>
    /// EmployeeId.
    /// </summary>
    EmployeeId,
  }
}
