namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Values are explicit, so a new mode should take a new number rather than reuse 0 to 2.
    /// </summary>
    public enum ActiveDirectoryImportInitialsModeEnum
    {
        /// <summary>
        /// Import from AD.
        /// </summary>
        Import = 0,

        /// <summary>
        /// Do not import from AD and propose to change.
        /// </summary>
        DoNotImportAndProposeInitials = 1,

        /// <summary>
        /// Do not import from AD and leave empty.
        /// </summary>
        DoNotImportAndLeaveEmpty = 2
    }
}
