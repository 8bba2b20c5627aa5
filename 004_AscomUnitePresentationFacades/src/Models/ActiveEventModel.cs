/*
 * Holds the display state of one active event, such as site, integration, alert text, priority,
 * color, location, assignments and the times at which its status changed, and raises a
 * property-changed notification from every setter. No setter compares with the old value, so each
 * assignment notifies even when nothing changed. Each optional status has a pair: a Supported flag
 * set independently, and a nullable time whose setter also notifies the computed boolean that is
 * true while that time is non-null.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class ActiveEventModel : TimestampModel
    {
        private int siteId;
        private int integrationId;
        private string alertText;
        private ActiveEventPriority priority;
        private ActiveEventColor color;
        private int reminderLevel;
        private int currentAssignmentLevel;
        /// <summary>
        /// Holds the reference it is given. Replacing the sequence notifies Assignments, but adding
        /// or removing items in a mutable collection behind it raises nothing here.
        /// </summary>
        private IEnumerable<ActiveEventAssignmentModel> assignments;
        private int locationId;
        private string locationText;
        private int eventId;
        private string eventText;
        private Guid eventKindId;
        private int uspId;
        private int moduleId;
        /// <summary>
        /// ActivatedTime is the only time field without a computed status boolean.
        /// </summary>
        private DateTime? activatedTime;
        /// <summary>
        /// The Supported flags are not linked to the matching time fields by any setter, so a time
        /// can be recorded while its flag is false, and the other way round.
        /// </summary>
        private bool stateDeactivatedSupported;
        private DateTime? deactivatedTime;
        private bool statusUserPresenceSupported;
        private DateTime? userPresenceTime;
        private bool statusUserAckSupported;
        private DateTime? userAckTime;
        /// <summary>
        /// The acknowledging user's id and text are set apart from userAckTime, and clearing that
        /// time leaves them as they were.
        /// </summary>
        private int userAckUserId;
        private string userAckUserText;
        private bool statusSilencedEquipmentSupported;
        private DateTime? silencedEquipmentTime;
        private bool statusUnhandledSupported;
        private DateTime? unhandledTime;

        public int SiteId
        {
            get => this.siteId;
            set
            {
                this.siteId = value;
                this.OnPropertyChanged(() => this.SiteId);
            }
        }

        public int IntegrationId
        {
            get => this.integrationId;
            set
            {
                this.integrationId = value;
                this.OnPropertyChanged(() => this.IntegrationId);
            }
        }

        public string AlertText
        {
            get => this.alertText;
            set
            {
                this.alertText = value;
                this.OnPropertyChanged(() => this.AlertText);
            }
        }

        public ActiveEventPriority Priority
        {
            get => this.priority;
            set
            {
                this.priority = value;
                this.OnPropertyChanged(() => this.Priority);
            }
        }

        public ActiveEventColor Color
        {
            get => this.color;
            set
            {
                this.color = value;
                this.OnPropertyChanged(() => this.Color);
            }
        }

        public int CurrentAssignmentLevel
        {
            get => this.currentAssignmentLevel;
            set
            {
                this.currentAssignmentLevel = value;
                this.OnPropertyChanged(() => this.CurrentAssignmentLevel);
            }
        }

        public int ReminderLevel
        {
            get => this.reminderLevel;
            set
            {
                this.reminderLevel = value;
                this.OnPropertyChanged(() => this.ReminderLevel);
            }
        }

        public IEnumerable<ActiveEventAssignmentModel> Assignments
        {
            // Null until assigned, and the setter accepts null, so readers must handle a missing
            // sequence.
            get => this.assignments;
            set
            {
                this.assignments = value;
                this.OnPropertyChanged(() => this.Assignments);
            }
        }

        public int LocationId
        {
            get => this.locationId;
            set
            {
                this.locationId = value;
                this.OnPropertyChanged(() => this.LocationId);
            }
        }

        public string LocationText
        {
            get => this.locationText;
            set
            {
                this.locationText = value;
                this.OnPropertyChanged(() => this.LocationText);
            }
        }

        public int EventId
        {
            get => this.eventId;
            set
            {
                this.eventId = value;
                this.OnPropertyChanged(() => this.EventId);
            }
        }

        public string EventText
        {
            get => this.eventText;
            set
            {
                this.eventText = value;
                this.OnPropertyChanged(() => this.EventText);
            }
        }
        
        public Guid EventKindId
        {
            get => this.eventKindId;
            set
            {
                this.eventKindId = value;
                this.OnPropertyChanged(() => this.EventKindId);
            }
        }

        public int UspId
        {
            get => this.uspId;
            set
            {
                this.uspId = value;
                this.OnPropertyChanged(() => this.UspId);
            }
        }

        public int ModuleId
        {
            get => this.moduleId;
            set
            {
                this.moduleId = value;
                this.OnPropertyChanged(() => this.ModuleId);
            }
        }

        public DateTime? ActivatedTime
        {
            get => this.activatedTime;
            set
            {
                // No other property depends on this field, so only its own notification is raised.
                this.activatedTime = value;
                this.OnPropertyChanged(() => this.ActivatedTime);
            }
        }

        public bool StateDeactivatedSupported
        {
            get => this.stateDeactivatedSupported;
            set
            {
                this.stateDeactivatedSupported = value;
                this.OnPropertyChanged(() => this.StateDeactivatedSupported);
            }
        }

        // this will never be serialized as it is a computed property
        // and is automatically updated by the corresponding event
        // property ie StateDeactivated is updated by DeactivatedTime
        public bool StateDeactivated => this.deactivatedTime != null;

        public DateTime? DeactivatedTime
        {
            get => this.deactivatedTime;
            set
            {
                // The second notification is needed because StateDeactivated has no setter of its
                // own. Example: assigning null makes StateDeactivated false, and both
                // notifications fire even if the field was already null.
                this.deactivatedTime = value;
                this.OnPropertyChanged(() => this.DeactivatedTime);
                this.OnPropertyChanged(() => this.StateDeactivated);
            }
        }

        public bool StatusUserPresenceSupported
        {
            get => this.statusUserPresenceSupported;
            set
            {
                this.statusUserPresenceSupported = value;
                this.OnPropertyChanged(() => this.StatusUserPresenceSupported);
            }
        }

        // this will never be serialized as it is a computed property
        // and is automatically updated by the corresponding event
        // property ie StatusUserPresence is updated by UserPresenceTime
        public bool StatusUserPresence => this.userPresenceTime != null;
        
        public DateTime? UserPresenceTime
        {
            get => this.userPresenceTime;
            set
            {
                // Assigning any non-null time makes StatusUserPresence true, and assigning null
                // makes it false again.
                this.userPresenceTime = value;
                this.OnPropertyChanged(() => this.UserPresenceTime);
                this.OnPropertyChanged(() => this.StatusUserPresence);
            }
        }

        public bool StatusUserAckSupported
        {
            get => this.statusUserAckSupported;
            set
            {
                this.statusUserAckSupported = value;
                this.OnPropertyChanged(() => this.StatusUserAckSupported);
            }
        }

        // this will never be serialized as it is a computed property
        // and is automatically updated by the corresponding event
        // property ie StatusUserAck is updated by UserAckTime
        public bool StatusUserAck => this.userAckTime != null;
        
        public DateTime? UserAckTime
        {
            get => this.userAckTime;
            set
            {
                // Only StatusUserAck follows this field; UserAckUserId and UserAckUserText keep
                // their values when the time is cleared.
                this.userAckTime = value;
                this.OnPropertyChanged(() => this.UserAckTime);
                this.OnPropertyChanged(() => this.StatusUserAck);
            }
        }

        public int UserAckUserId
        {
            get => this.userAckUserId;
            set
            {
                this.userAckUserId = value;
                this.OnPropertyChanged(() => this.UserAckUserId);
            }
        }

        public string UserAckUserText
        {
            get => this.userAckUserText;
            set
            {
                this.userAckUserText = value;
                this.OnPropertyChanged(() => this.UserAckUserText);
            }
        }

        public bool StatusSilencedEquipmentSupported
        {
            get => this.statusSilencedEquipmentSupported;
            set
            {
                this.statusSilencedEquipmentSupported = value;
                this.OnPropertyChanged(() => this.StatusSilencedEquipmentSupported);
            }
        }

        // this will never be serialized as it is a computed property
        // and is automatically updated by the corresponding event
        // property ie StatusSilencedEquipment is updated by SilencedEquipmentTime
        public bool StatusSilencedEquipment => this.silencedEquipmentTime != null;

        public DateTime? SilencedEquipmentTime
        {
            get => this.silencedEquipmentTime;
            set
            {
                // Assigning null clears StatusSilencedEquipment. Both notifications fire on every
                // assignment, changed or not.
                this.silencedEquipmentTime = value;
                this.OnPropertyChanged(() => this.SilencedEquipmentTime);
                this.OnPropertyChanged(() => this.StatusSilencedEquipment);
            }
        }

        public bool StatusUnhandledSupported
        {
            get => this.statusUnhandledSupported;
            set
            {
                this.statusUnhandledSupported = value;
                this.OnPropertyChanged(() => this.StatusUnhandledSupported);
            }
        }

        // this will never be serialized as it is a computed property
        // and is automatically updated by the corresponding event
        // property ie StatusUnhandled is updated by UnhandledTime
        public bool StatusUnhandled => this.unhandledTime != null;

        public DateTime? UnhandledTime
        {
            get => this.unhandledTime;
            set
            {
                // StatusUnhandled follows this field the same way, true for any non-null time and
                // false for null.
                this.unhandledTime = value;
                this.OnPropertyChanged(() => this.UnhandledTime);
                this.OnPropertyChanged(() => this.StatusUnhandled);
            }
        }
    }
}
