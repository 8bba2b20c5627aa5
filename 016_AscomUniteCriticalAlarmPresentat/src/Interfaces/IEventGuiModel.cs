/*
 * Defines the editable shape of an event for the configuration UI. It covers identity and a
 * byte-array timestamp, descriptive text, integration and kind, a set of behaviour flags, and
 * child collections of procedures, element values and assignments.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Interfaces
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;

    public interface IEventGuiModel
    {
        int Id { get; set; }

        byte[] Timestamp { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        bool VisibleInPatientAssignment { get; set; }

        int AssignableLevels { get; set; }

        IntegrationModel Integration { get; set; }

        EventKindModel Kind { get; set; }

        bool IsEditing { get; set; }

        /// <summary>
        /// This collection is get-only, so implementers own the instance and callers change its
        /// contents rather than replacing it.
        /// </summary>
        ICollection<CatchNetProcedureModel> CatchNetProcedures { get; }

        bool ShowInView { get; set; }

        bool Dispatchable { get; set; }

        bool OperatorMode { get; set; }

        bool RunMessagingEscalation { get; set; }

        bool ExternalClear { get; set; }

        bool ShowInMapping { get; set; }

        bool AllowMapping { get; set; }

        string LogCategory { get; set; }

        int ModuleEventId { get; set; }

        /// <summary>
        /// ObservableCollection raises change notifications when items are added or removed, which
        /// bound views can follow.
        /// </summary>
        ObservableCollection<StaticEventElementValueModel> StaticEventElementValues { get; }

        ObservableCollection<EventAssignmentGuiModel> EventAssignments { get; }
    }
}
