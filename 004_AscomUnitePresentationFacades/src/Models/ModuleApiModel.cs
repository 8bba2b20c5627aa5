/*
 * Holds twenty-two lists of ApiVersionModel items, one per named area, each in its own
 * ObservableCollection that is created with the object and never replaced. Every getter hands out
 * that same collection. Every setter copies the given items into it instead of swapping the
 * reference, so anything holding a getter's result keeps seeing one instance whose
 * CollectionChanged events report each update. The properties share no state with one another, and
 * no setter raises PropertyChanged, so change reporting rests on the collections themselves.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for module for view 
    /// </summary>
    public class ModuleApiModel : NotificationModel
    {
        /// <summary>
        /// Being readonly and initialised here, each collection exists from construction, so a
        /// getter returns an empty list rather than null before any setter has run.
        /// </summary>
        private readonly ObservableCollection<ApiVersionModel> assignment = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> broadcastMessagingGroup = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> connection = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> events = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> eventElement = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> integration = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> integrationEngine = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> interfaces = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> dect = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> licensing = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> location = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> locationMap = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> serviceTask = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> multicastMessagingGroup = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> roomConfiguration = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> sequentialMessagingGroup = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> synchronization = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> translation = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> user = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> sourceTopology = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> rtlsUser = new ObservableCollection<ApiVersionModel>();
        private readonly ObservableCollection<ApiVersionModel> numberPlan = new ObservableCollection<ApiVersionModel>();


        /// <summary>
        /// The ApiVersionModels Assignment
        /// </summary>
        public ICollection<ApiVersionModel> Assignment
        {
            // Returns the live collection typed as ICollection, so a caller can also Add or Remove
            // on it directly, and listeners are notified just as they are through the setter.
            get { return assignment; }
            set
            {
                // Static object.Equals first compares references, so this catches the getter's own
                // collection being assigned back; without it, Clear would empty the source before
                // it is copied and the list would end up empty.
                if (Equals(value, assignment))
                {
                    return;
                }
                // Clear raises one Reset notification and each following Add raises its own Add
                // notification; assigning three items gives one Reset, then three Adds in the
                // order the source enumerates them.
                assignment.Clear();
                // Items are added as given, so duplicates are kept and nothing is sorted.
                value.ForEach(model => assignment.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels BroadcastMessagingGroup
        /// </summary>
        public ICollection<ApiVersionModel> BroadcastMessagingGroup
        {
            get { return broadcastMessagingGroup; }
            set
            {
                // Only the reference is compared, not the contents, so a different collection
                // holding the very same items still clears this one and adds them all again.
                if (Equals(value, broadcastMessagingGroup))
                {
                    return;
                }
                broadcastMessagingGroup.Clear();
                value.ForEach(model => broadcastMessagingGroup.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Connection
        /// </summary>
        public ICollection<ApiVersionModel> Connection
        {
            // A caller holding this reference sees later assignments reflected in it, because the
            // setter changes this object's contents rather than replacing it.
            get { return connection; }
            set
            {
                if (Equals(value, connection))
                {
                    return;
                }
                connection.Clear();
                value.ForEach(model => connection.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Event
        /// </summary>
        public ICollection<ApiVersionModel> Event
        {
            // Stored in the field named events; Interface and IpDect below likewise use field
            // names that differ from the property.
            get { return events; }
            set
            {
                if (Equals(value, events))
                {
                    return;
                }
                // An empty source leaves this list empty after the Reset, with no Add
                // notifications.
                events.Clear();
                value.ForEach(model => events.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels EventElement
        /// </summary>
        public ICollection<ApiVersionModel> EventElement
        {
            get { return eventElement; }
            set
            {
                if (Equals(value, eventElement))
                {
                    return;
                }
                eventElement.Clear();
                value.ForEach(model => eventElement.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Integration
        /// </summary>
        public ICollection<ApiVersionModel> Integration
        {
            get { return integration; }
            set
            {
                if (Equals(value, integration))
                {
                    return;
                }
                integration.Clear();
                value.ForEach(model => integration.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels IntegrationEngine
        /// </summary>
        public ICollection<ApiVersionModel> IntegrationEngine
        {
            get { return integrationEngine; }
            set
            {
                if (Equals(value, integrationEngine))
                {
                    return;
                }
                integrationEngine.Clear();
                // Unlike most setters here, this one copies with a plain foreach, so a null value
                // is not caught by the equality check, clears the list, and then throws
                // NullReferenceException, leaving it empty.
                foreach (var model in value)
                {
                    integrationEngine.Add(model);
                }
            }
        }

        /// <summary>
        /// The ApiVersionModels Interface
        /// </summary>
        public ICollection<ApiVersionModel> Interface
        {
            // Stored in the field named interfaces.
            get { return interfaces; }
            set
            {
                if (Equals(value, interfaces))
                {
                    return;
                }
                interfaces.Clear();
                value.ForEach(model => interfaces.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Dect
        /// </summary>
        public ICollection<ApiVersionModel> IpDect
        {
            // Exposed as IpDect but stored in the field dect; code outside the class reaches it
            // only by the property name.
            get { return dect; }
            set
            {
                if (Equals(value, dect))
                {
                    return;
                }
                dect.Clear();
                value.ForEach(model => dect.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Licensing
        /// </summary>
        public ICollection<ApiVersionModel> Licensing
        {
            get { return licensing; }
            set
            {
                if (Equals(value, licensing))
                {
                    return;
                }
                // Any ICollection<ApiVersionModel>, such as a List, is accepted; its items are
                // copied here, so adding to or removing from that List later does not change this
                // collection.
                licensing.Clear();
                value.ForEach(model => licensing.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Location
        /// </summary>
        public ICollection<ApiVersionModel> Location
        {
            // Location and LocationMap are separate collections; assigning one to the other copies
            // its items rather than making them share a list.
            get { return location; }
            set
            {
                if (Equals(value, location))
                {
                    return;
                }
                location.Clear();
                value.ForEach(model => location.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels LocationMap
        /// </summary>
        public ICollection<ApiVersionModel> LocationMap
        {
            get { return locationMap; }
            set
            {
                if (Equals(value, locationMap))
                {
                    return;
                }
                locationMap.Clear();
                value.ForEach(model => locationMap.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels ServiceTask
        /// </summary>
        public ICollection<ApiVersionModel> ServiceTask
        {
            get { return serviceTask; }
            set
            {
                if (Equals(value, serviceTask))
                {
                    return;
                }
                serviceTask.Clear();
                // If a CollectionChanged handler changes this collection while more than one
                // handler is attached, ObservableCollection throws InvalidOperationException
                // during the Add, which stops the copy with only the earlier items in place.
                value.ForEach(model => serviceTask.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels MulticastMessagingGroup
        /// </summary>
        public ICollection<ApiVersionModel> MulticastMessagingGroup
        {
            get { return multicastMessagingGroup; }
            set
            {
                if (Equals(value, multicastMessagingGroup))
                {
                    return;
                }
                multicastMessagingGroup.Clear();
                value.ForEach(model => multicastMessagingGroup.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels RoomConfiguration
        /// </summary>
        public ICollection<ApiVersionModel> RoomConfiguration
        {
            // Assigning the same instance raises no notifications at all, while assigning a
            // separate collection with equal items raises a Reset plus one Add per item.
            get { return roomConfiguration; }
            set
            {
                if (Equals(value, roomConfiguration))
                {
                    return;
                }
                roomConfiguration.Clear();
                value.ForEach(model => roomConfiguration.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels SequentialMessagingGroup
        /// </summary>
        public ICollection<ApiVersionModel> SequentialMessagingGroup
        {
            get { return sequentialMessagingGroup; }
            set
            {
                if (Equals(value, sequentialMessagingGroup))
                {
                    return;
                }
                sequentialMessagingGroup.Clear();
                value.ForEach(model => sequentialMessagingGroup.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Synchronization
        /// </summary>
        public ICollection<ApiVersionModel> Synchronization
        {
            get { return synchronization; }
            set
            {
                if (Equals(value, synchronization))
                {
                    return;
                }
                synchronization.Clear();
                value.ForEach(model => synchronization.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels Translation
        /// </summary>
        public ICollection<ApiVersionModel> Translation
        {
            get { return translation; }
            set
            {
                if (Equals(value, translation))
                {
                    return;
                }
                translation.Clear();
                // Same plain foreach as IntegrationEngine, with the same null behaviour: the list
                // is cleared, then NullReferenceException is thrown.
                foreach (var model in value)
                {
                    translation.Add(model);
                }
            }
        }

        /// <summary>
        /// The ApiVersionModels User
        /// </summary>
        public ICollection<ApiVersionModel> User
        {
            get { return user; }
            set
            {
                if (Equals(value, user))
                {
                    return;
                }
                user.Clear();
                value.ForEach(model => user.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels SourceTopology
        /// </summary>
        public ICollection<ApiVersionModel> SourceTopology
        {
            get { return sourceTopology; }
            set
            {
                if (Equals(value, sourceTopology))
                {
                    return;
                }
                sourceTopology.Clear();
                value.ForEach(model => sourceTopology.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels RtlsUser
        /// </summary>
        public ICollection<ApiVersionModel> RtlsUser
        {
            get { return rtlsUser; }
            set
            {
                if (Equals(value, rtlsUser))
                {
                    return;
                }
                rtlsUser.Clear();
                value.ForEach(model => rtlsUser.Add(model));
            }
        }

        /// <summary>
        /// The ApiVersionModels NumberPlan
        /// </summary>
        public ICollection<ApiVersionModel> NumberPlan
        {
            // Last of the twenty-two field and property pairs; a new area needs its own readonly
            // collection field and a property that follows this same guard, Clear and copy order.
            get { return numberPlan; }
            set
            {
                if (Equals(value, numberPlan))
                {
                    return;
                }
                // Clear has to come before the copy; reversing them would discard the items just
                // added.
                numberPlan.Clear();
                value.ForEach(model => numberPlan.Add(model));
            }
        }
    }
}
