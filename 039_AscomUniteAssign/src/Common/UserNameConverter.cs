namespace Ascom.Unite.Assign.Common
{
    /// <summary>
    /// Holds the site's choice of how user names are shortened on the assignment screen.
    /// </summary>
    public static class UserNameConverter
    {
        /// <summary>
        /// The uniteassign NameShorteningAlgorithm setting; 1 when none is stored.
        /// </summary>
        public static int NameShorteningAlgorithm { get; set; } = 1;
    }
}
