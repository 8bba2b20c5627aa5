namespace Ascom.AssignmentReport.Presentation.Module.WPF
{
    /// <summary>
    /// The view names.
    /// </summary>
    public static class ViewNames
    {
        /// <summary>
        /// The AssignmentReport view.
        /// </summary>
        public const string AssignmentReport = "AssignmentReport";
    }
}
