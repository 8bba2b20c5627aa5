/*
 * Kinds of module synchronization, numbered 0 to 18 in declared order with None as the default;
 * the numbers follow position, so adding a member anywhere but the end shifts every value after
 * it.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum ModuleSynchronizationKindModel
    {
        None,
        Assingment,
        BroadcastMessagingGroup,
        Connection,
        Event,
        EventElement,
        Integration,
        Interface,
        IpDect,
        Location,
        MessageDiversion,
        MulticastMessagingGroup,
        RoomConfiguration,
        SequentialMessagingGroup,
        Shift,
        Synchronization,
        User,
        SourceTopology,
        Licensing
    }
}
