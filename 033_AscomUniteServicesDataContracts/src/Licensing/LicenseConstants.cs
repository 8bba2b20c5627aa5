namespace Ascom.Unite.Services.DataContracts.Licensing
{
    /// <summary>
    /// The string values are the keys or type identifiers looked up in licence data, so changing
    /// any of them breaks the match with licences already issued. Names starting with "b" and "n"
    /// are kept exactly as they stand.
    /// </summary>
    public static class LicenseConstants
    {
        /// <summary>
        /// License key for checking whether Contact to Appointment/ELOS is licensed or not.
        /// </summary>
        public const string LicTypeLicenseKey = "bLicType";

        /// <summary>
        /// <para>Licensing identifier for pre-defined(session) alerts. </para>
        /// <para>During session we check:</para>
        /// <para>Type = 62 something ... </para>
        /// <para>Arg 7 says "SW_PREDEF_ND /* Indicates if Predefined Alert software is installed or not (1=Installed, 0=Not installed) */"</para>
        /// </summary>
        public const string PreDefinedAlertSoftwareType = "62";

        /// <summary>
        /// <para>The pre-defined alert site license key.</para>
        /// <para>License Key: 81 in SessionMaster during session.</para>
        /// <para>Source 87</para>.
        /// </summary>
        public const string PreDefinedAlertSiteLicenseKey = "bPreDefAlertSites";

        /// <summary>
        /// Too little data.
        ///
        /// Related to<see cref="LicTypeLicenseKey"/>.
        /// </summary>
        public const string PreDefinedAlertUnitsLicenseKey = "nPreDefAlertUnits";

        /// <summary>
        /// <para>The enable alert trac UI license key.</para>
        /// <para>License Key: 83 in SessionMaster during session.</para>
        /// <para>Source 87</para>.
        /// </summary>
        public const string EnableAlertTracUiLicenseKey = "bEnableAlertTracUI";
    }
}
