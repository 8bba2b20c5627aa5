namespace Ascom.Unite.Services.Exceptions
{
    /// <summary>
    /// The license validation reason.
    /// </summary>
    [System.Serializable]
    public enum LicenseValidationReason
    {
        /// <summary>
        /// The none.
        /// </summary>
        None,

        /// <summary>
        /// The software type.
        /// </summary>
        SoftwareType,

        /// <summary>
        /// The site not found.
        /// </summary>
        SiteNotFound,

        /// <summary>
        /// No single site matches the license (same value as SiteNotFound).
        /// </summary>
        LicenseNotFound = SiteNotFound
    }
}
