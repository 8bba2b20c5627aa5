namespace Ascom.Unite.Presentation.SystemSetup.CompositeEvents
{
    /// <summary>
    /// Payloads of <see cref="SyncStepDoneEvent"/>; the subscribers refresh on any value.
    /// </summary>
    public static class SyncSteps
    {
        public const int MessagingGroupsSynced = 0;
    }
}
