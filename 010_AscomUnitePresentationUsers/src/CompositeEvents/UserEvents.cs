using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.Users.CompositeEvents
{
    /// <summary>
    /// Published with the user chosen for editing (null for a new user).
    /// </summary>
    public class UserSelectedEvent : PubSubEvent<UserModel>
    {
    }

    /// <summary>
    /// Published with the messaging group chosen for editing.
    /// </summary>
    public class MessagingGroupSelectedEvent : PubSubEvent<MessagingGroupModel>
    {
    }

    /// <summary>
    /// Published with the competence title chosen for editing.
    /// </summary>
    public class CompetenceTitleSelectedEvent : PubSubEvent<CompetenceTitleModel>
    {
    }

    /// <summary>
    /// Published when the user search filter changes in the navigation menu.
    /// </summary>
    public class SearchUserFilterEvent : PubSubEvent<UserSearchFilterModel>
    {
    }

    /// <summary>
    /// Published when the messaging group search filter changes in the navigation menu.
    /// </summary>
    public class SearchMessageGroupFilterEvent : PubSubEvent<MessagingGroupSearchFilterModel>
    {
    }

    /// <summary>
    /// Single shared holder of the most recently selected user.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LastUserSelectedEvent : LastEvent<UserSelectedEvent, UserModel>
    {
        [ImportingConstructor]
        public LastUserSelectedEvent(IEventAggregator eventAggregator) : base(eventAggregator)
        { }
    }

    /// <summary>
    /// Single shared holder of the most recently selected messaging group.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LastMessagingGroupSelectedEvent : LastEvent<MessagingGroupSelectedEvent, MessagingGroupModel>
    {
        [ImportingConstructor]
        public LastMessagingGroupSelectedEvent(IEventAggregator eventAggregator) : base(eventAggregator)
        { }
    }

    /// <summary>
    /// Single shared holder of the most recently selected competence title.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LastCompetenceTitleSelectedEvent : LastEvent<CompetenceTitleSelectedEvent, CompetenceTitleModel>
    {
        [ImportingConstructor]
        public LastCompetenceTitleSelectedEvent(IEventAggregator eventAggregator) : base(eventAggregator)
        { }
    }
}
