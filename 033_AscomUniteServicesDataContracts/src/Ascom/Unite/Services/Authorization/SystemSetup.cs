namespace Ascom.Unite.Services.Authorization
{
    public static class SystemSetup
    {
        public static class Claims
        {
            /// <summary>
            /// The claim type of the service claims (AscomClaimTypes.Service).
            /// </summary>
            public const string WebService = "urn:claim:unite/service";
        }
    }
}
