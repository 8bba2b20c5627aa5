namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views
{
    /// <summary>
    /// Values the integration views share; cleared when an integration is removed.
    /// </summary>
    public static class Views
    {
        public static string DeviceName { get; set; }

        public static string ClinkAppConfigFilePath { get; set; }

        public static string HelpRelayTitle { get; set; }

        public static string HelpRelayContent { get; set; }
    }
}
