namespace Ascom.Unite.Services.Commands
{
    /// <summary>
    /// Values of the integer <see cref="QueryResult.Status"/>: 0 for success, anything else is an
    /// error.
    /// </summary>
    public static class OperationStatus
    {
        public const int Success = 0;

        public const int Error = 1;
    }
}
