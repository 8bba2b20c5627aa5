using System;
using System.Collections.ObjectModel;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Represent approved DTO ProcedureV2. Partially represent DAO Procedure (ASBUILT2). The CatchNetProcedureModel is used for assigning a group and a set of devices
    /// in a single Escalation level to be handlers for a given Event.
    /// USED IN ASBUILT2.
    /// </summary>
    public class CatchNetProcedureModel : TimestampModel
    {
        #region Fields

        /// <summary>
        /// Both collections live as long as the model; their setters copy items into them instead
        /// of replacing the instances.
        /// </summary>
        private ObservableCollection<DeviceAddressModel> deviceAddresses =
            new ObservableCollection<DeviceAddressModel>();

        private ObservableCollection<MessagingGroupModel> messagingGroups =
            new ObservableCollection<MessagingGroupModel>();

        #endregion

        #region properties

        private int id;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private EventLiteModel @event;

        public EventLiteModel Event
        {
            get
            {
                return @event;
            }
            set
            {
                @event = value;
                OnPropertyChanged(() => Event);
            }
        }

        private OrganizationModel organization;

        public OrganizationModel Organization
        {
            get
            {
                return organization;
            }
            set
            {
                organization = value;
                OnPropertyChanged(() => Organization);
            }
        }

        private bool usesAllOnShift;

        public bool UsesAllOnShift
        {
            get
            {
                return usesAllOnShift;
            }
            set
            {
                usesAllOnShift = value;
                OnPropertyChanged(() => UsesAllOnShift);
            }
        }

        /// <summary>
        /// DeviceAddresses is the set of DeviceAddress instances, which represent 
        /// phones/pagers or functional addresses that are assigned to respond to the Event.
        /// </summary>
        public ObservableCollection<DeviceAddressModel> DeviceAddresses
        {
            get
            {
                return deviceAddresses;
            }
            set
            {
                // Reference check: assigning the collection to itself would empty it at Clear. No
                // property notification is raised; the collection reports its own changes.
                if (Equals(value, deviceAddresses))
                {
                    return;
                }

                deviceAddresses.Clear();
                foreach (var deviceAddressModel in value)
                {
                    deviceAddresses.Add(deviceAddressModel);
                }
            }
        }

        /// <summary>
        /// MessagingGroups is the set of MessagingGroup instances, which represent the sets of users
        /// that are assigned to respond to the Event.
        /// </summary>
        public ObservableCollection<MessagingGroupModel> MessagingGroups
        {
            get
            {
                return messagingGroups;
            }
            set
            {
                if (Equals(value, messagingGroups))
                {
                    return;
                }

                messagingGroups.Clear();
                foreach (var MessagingGroupModel in value)
                {
                    messagingGroups.Add(MessagingGroupModel);
                }
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Shallow clone. The new object gets its own collections holding the same item references,
        /// while Event and Organization are shared with this instance.
        /// </summary>
        public CatchNetProcedureModel Clone()
        {
            return new CatchNetProcedureModel
            {
                Id = id,
                Event = @event,
                Organization = organization,
                UsesAllOnShift = usesAllOnShift,
                DeviceAddresses = deviceAddresses,
                MessagingGroups = messagingGroups
            };
        }

        public override string ToString()
        {
            // Uses the invariant culture, so numbers are formatted the same on every machine.
            return String.Format("AllOnShift: '{0}' Id: {1}, Event: {2}, Org: {3}, Devices: {4}, Groups: {5}", UsesAllOnShift, Id, Event != null ? Event.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) : "null", Organization != null ? Organization.Id.ToString(System.Globalization.CultureInfo.InvariantCulture) : "null", DeviceAddresses != null ? DeviceAddresses.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) : "null", MessagingGroups != null ? MessagingGroups.Count.ToString(System.Globalization.CultureInfo.InvariantCulture) : "null");
        }

        #endregion
    }
}
