namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Keys for audited patient operations; each value equals its constant name.
    /// </summary>
    public static class AuditTrailEntities
    {
        #region Patient

        public const string ReadPatientInformation = "ReadPatientInformation";
        public const string ReadPatientDemographics = "ReadPatientDemographics";
        public const string UpdatePatientInformation = "UpdatePatientInformation";

        #endregion
    }

    /// <summary>
    /// One-character operation codes, each the initial letter of its member name.
    /// </summary>
    public static class AuditTrailOperation
    {
        public const char Read = 'R';
        public const char Insert = 'I';
        public const char Update = 'U';
        public const char Delete = 'D';
    }
}
