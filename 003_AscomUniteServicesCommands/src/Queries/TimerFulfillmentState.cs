namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Values of the integer <see cref="QueryResult.Status"/> answering a
    /// <see cref="TimerFulfillmentQuery"/>; any other value means the requirements are not met.
    /// </summary>
    public static class TimerFulfillmentState
    {
        public const int RequirementsFulfilled = 1;
    }
}
