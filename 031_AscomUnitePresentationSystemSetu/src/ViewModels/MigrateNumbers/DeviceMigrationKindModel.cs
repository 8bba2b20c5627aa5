namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.MigrateNumbers
{
    /// <summary>
    /// The kind of number migration chosen on the migrate numbers page.
    /// </summary>
    public enum DeviceMigrationKindModel
    {
    }
}
