using Prism.Events;

namespace Ascom.Unite.Presentation.SystemSetup.CompositeEvents
{
    /// <inheritdoc />
    public class SyncStepDoneEvent : PubSubEvent<int>
    {
    }
}
