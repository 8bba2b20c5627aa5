namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Dependency Data Info.
    /// </summary>
    public class DependencyInfo
    {
        /// <summary>
        ///     Name of the dependent item.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///     Number of rows in the dependent item.
        /// </summary>
        public int NumberOfRows { get; set; }

        /// <summary>
        ///     Indication of whether the dependency has other dependencies such as user entries.
        /// </summary>
        public bool IsDependentOnUserTable { get; set; }
    }
}
