/*
 * Gathers the application's identifiers, display name and data link names as constants.
 */
namespace Ascom.Unite.EventView.Services.DataContracts
{
    public static class ApplicationProperties
    {
        public const string ApplicationIdentifier = "D75C774C-DD62-47C5-8174-5802460BC87A";
        public const string ApplicationIdentifierTemp = "A2CFE5FE-53F6-4597-95E4-2A0574D126F7";
        public const string ApplicationName = "Event View";

        /// <summary>
        /// C# copies const values into each assembly that uses them, so a change here only reaches
        /// those assemblies once they are rebuilt.
        /// </summary>
        public const string DataLinkOrganizations = "Organizations";
        public const string DataLinkLocations = "Locations";
        public const string DataLinkEventKinds = "EventKinds";
        public const string DataLinkUsers = "Users";
    }
}
