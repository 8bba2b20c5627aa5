namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// ActiveDirectory is zero, so an unset source kind reads as ActiveDirectory.
    /// </summary>
    public enum ActiveDirectorySourceKindEnum
    {
        /// <summary>
        /// Import from AD.
        /// </summary>
        ActiveDirectory = 0,

        /// <summary>
        /// Import from file.
        /// </summary>
        File = 1
    }
}
