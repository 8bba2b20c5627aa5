/*
 * Bindable per-client display settings: site and client identity, location, organization and
 * event-kind filters, the view list, panel states, console pairing and call-connect options. Most
 * setters skip equal values and raise change notification. Collection setters compare by
 * reference, so changing items inside a list raises nothing. Clone builds a copy with new lists
 * and rebuilt setting properties, and CalculateFingerprint reduces selected values to one int
 * taken from a string. Both methods read Views, Locations, EventKinds, Organizations and
 * EventViewClientSettingProperties without null checks, so these must be set before either is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.EventView.Presentation.Models
{
	public class EventViewClientSettingsModel : BindableBase
	{
		private Guid clientId;
		private int siteId;
		private int specificNumber;
		private int numberOfClientsInGroup;
		private ClientLocationModeEnumModel locationMode;
		private List<LocationModel> locations;
		private List<int> disabledLocations;
		/// <summary>
		/// Starts as an empty list, unlike the other list fields, which start null; Clone still
		/// guards against it being set to null later.
		/// </summary>
		private List<int> expandedLocations = new List<int>();
		private ICollection<OrganizationModel> organizations;
		private List<EventKindModel> eventKinds;
		private List<int> precautions;
		private bool onlyShowReminderEvents;
		/// <summary>
		/// A new object starts with the settings panel collapsed and the staff list panel expanded.
		/// </summary>
		private bool isSettingsPanelExpanded = false;
		private bool isStaffListPanelExpanded = true;
		private ICollection<EventViewClientSettingPropertyModel> eventViewClientSettingProperties;
		private int numberOfAvailableLocationsToFilter;
		private int serverSettingHashValue;
		private bool isInDispatchMode;
		private EventViewSourceTypeEnumModel sourceType;
		private Guid pairedConsoleSystemId;
		private string pairedConsoleSourceId;
		private ICollection<string> capturedConsoleIds;
	    private bool enableCallConnect;
	    private int? fixedCallConnectCallerUserId;

		public int ServerSettingHashValue
		{
			get
			{
				return serverSettingHashValue;
			}
			set
			{
				if (value == serverSettingHashValue)
				{
					return;
				}
				serverSettingHashValue = value;

				OnPropertyChanged(() => ServerSettingHashValue);
			}
		}

		public Guid ClientId
		{
			get
			{
				return clientId;
			}
			set
			{
				if (value.Equals(clientId))
				{
					return;
				}
				clientId = value;
				OnPropertyChanged(() => ClientId);
			}
		}

		public int SiteId
		{
			get
			{
				return siteId;
			}
			set
			{
				if (value == siteId)
				{
					return;
				}
				siteId = value;

				OnPropertyChanged(() => SiteId);
			}
		}

		public int SpecificNumber
		{
			get
			{
				return specificNumber;
			}
			set
			{
				if (value == specificNumber)
				{
					return;
				}
				specificNumber = value;

				OnPropertyChanged(() => SpecificNumber);
			}
		}

		public int NumberOfClientsInGroup
		{
			get
			{
				return numberOfClientsInGroup;
			}
			set
			{
				if (value == numberOfClientsInGroup)
				{
					return;
				}
				numberOfClientsInGroup = value;

				OnPropertyChanged(() => NumberOfClientsInGroup);
			}
		}

		public virtual ICollection<UserInterfaceViewModel> Views { get; set; }

		public ClientLocationModeEnumModel LocationMode
		{
			get
			{
				return locationMode;
			}
			set
			{
				if (value == locationMode)
				{
					return;
				}
				locationMode = value;

				OnPropertyChanged(() => LocationMode);
			}
		}

        public List<LocationModel> Locations
        {
			get
			{
				return locations;
			}
			set
			{
				if (Equals(value, locations))
				{
					return;
				}
				locations = value;

				OnPropertyChanged(() => Locations);
			}
		}

        public List<int> DisabledLocations
		{
			get
			{
				// A null backing field yields a fresh empty list on every read, so items added to
				// that returned list are lost; assign a list through the setter to keep additions.
				// This also lets Clone and CalculateFingerprint loop over it without a null check.
				return disabledLocations ?? new List<int>();
			}
			set
			{
				if (Equals(value, disabledLocations))
				{
					return;
				}
				disabledLocations = value;
				OnPropertyChanged(() => DisabledLocations);
			}
		}
        
		public List<int> ExpandedLocations
		{
			get
			{
				return expandedLocations;
			}
			set
			{
				if (Equals(value, expandedLocations))
				{
					return;
				}
				expandedLocations = value;
				OnPropertyChanged(() => ExpandedLocations);
			}
		}

        public ICollection<OrganizationModel> Organizations
        {
			get
			{
				return organizations;
			}
			set
			{
				if (Equals(value, organizations))
				{
					return;
				}
				organizations = value;

				OnPropertyChanged(() => Organizations);
				// OrganizationsArray and OrganizationsByNameFull are computed from Organizations,
				// so their notifications are raised here too.
				OnPropertyChanged(() => OrganizationsArray);
				OnPropertyChanged(() => OrganizationsByNameFull);
			}
		}

        public List<EventKindModel> EventKinds
        {
			get
			{
				return eventKinds;
			}
			set
			{
				if (Equals(value, eventKinds))
				{
					return;
				}
				eventKinds = value;

				OnPropertyChanged(() => EventKinds);
			}
		}

        public List<int> Precautions
        {
			get
			{
				return precautions;
			}
			set
			{
				if (Equals(value, precautions))
				{
					return;
				}
				precautions = value;

				OnPropertyChanged(() => Precautions);
			}
		}

		public bool OnlyShowReminderEvents
		{
			get
			{
				return onlyShowReminderEvents;
			}
			set
			{
				if (value.Equals(onlyShowReminderEvents))
				{
					return;
				}
				onlyShowReminderEvents = value;
				OnPropertyChanged(() => OnlyShowReminderEvents);
			}
		}
    	
		public bool IsSettingsPanelExpanded
		{
			get
			{
				return isSettingsPanelExpanded;
			}
			set
			{
				if (value.Equals(isSettingsPanelExpanded))
				{
					return;
				}

				isSettingsPanelExpanded = value;
				OnPropertyChanged(() => IsSettingsPanelExpanded);
			}
		}

		public bool IsStaffListPanelExpanded
		{
			get
			{
				return isStaffListPanelExpanded;
			}
			set
			{
				if (value.Equals(isStaffListPanelExpanded))
				{
					return;
				}

				isStaffListPanelExpanded = value;
				OnPropertyChanged(() => IsStaffListPanelExpanded);
			}
		}

		public bool IsInDispatchMode
		{
			get
			{
				return isInDispatchMode;
			}
			set
			{
				// Stores the value with no equality check and no change notification, so bindings
				// won't see later updates.
				isInDispatchMode = value;
			}
		}

		/// <summary>
		/// Projects organization ids in collection order on each read; reading it while
		/// Organizations is null makes Select throw ArgumentNullException.
		/// </summary>
		public virtual int[] OrganizationsArray => Organizations.Select(org => org.Id).ToArray();

		public string OrganizationsByNameFull
		{
			get
			{
				// Joins organization names with ", " in collection order. For example, names
				// "North" and "South" give "North, South", and an empty collection gives an empty
				// string.
				var sb = new StringBuilder();
				if (Organizations.Count == 0)
				{
					return string.Empty;
				}

				foreach (var org in Organizations)
				{
					// The separator depends on the builder's current length, so a leading null or
					// empty name adds no separator: names "" and "A" give "A".
					sb.Append(sb.Length == 0 ? string.Empty : ", ").Append(org.Name);
				}

				// Reached only with a non-empty collection; if every name was null or empty,
				// nothing was appended and the result is null rather than empty.
				return sb.Length == 0 ? null : sb.ToString();
			}
		}

		public ICollection<EventViewClientSettingPropertyModel> EventViewClientSettingProperties
		{
			get
			{
				return eventViewClientSettingProperties;
			}
			set
			{
				if (Equals(value, eventViewClientSettingProperties))
				{
					return;
				}
				eventViewClientSettingProperties = value;
				OnPropertyChanged(() => EventViewClientSettingProperties);
			}
		}

		public int NumberOfAvailableLocationsToFilter
		{
			get
			{
				return numberOfAvailableLocationsToFilter;
			}
			set
			{
				if (value == numberOfAvailableLocationsToFilter)
				{
					return;
				}

				numberOfAvailableLocationsToFilter = value;
				OnPropertyChanged(() => NumberOfAvailableLocationsToFilter);
			}
		}

		public EventViewSourceTypeEnumModel SourceType
		{
			get
			{
				return sourceType;
			}
			set
			{
				if (value == sourceType)
				{
					return;
				}
				sourceType = value;

				OnPropertyChanged(() => SourceType);
			}
		}

        public Guid PairedConsoleSystemId
        {
	        get { return pairedConsoleSystemId; }
	        set
	        {
		        if (value == pairedConsoleSystemId)
		        {
			        return;
		        }

		        pairedConsoleSystemId = value;

		        OnPropertyChanged(() => PairedConsoleSystemId);
	        }
        }

		public string PairedConsoleSourceId
		{
			get { return pairedConsoleSourceId; }
			set
			{
				if (value == pairedConsoleSourceId)
				{
					return;
				}

				pairedConsoleSourceId = value;

				OnPropertyChanged(() => PairedConsoleSourceId);
			}
		}

		public ICollection<string> CapturedConsoleIds
		{
			get { return capturedConsoleIds; }
			set
			{
				if (Equals(value, capturedConsoleIds))
				{
					return;
				}

				capturedConsoleIds = value;

				OnPropertyChanged(() => CapturedConsoleIds);
			}
		}

	    public bool EnableCallConnect
	    {
            get { return enableCallConnect; }
            set
            {
                if (enableCallConnect == value) return;
                enableCallConnect = value;

                OnPropertyChanged(() => EnableCallConnect);
            }
        }

        public int? FixedCallConnectCallerUserId
        {
            get { return fixedCallConnectCallerUserId; }
            set
            {
                // Nullable comparison: null equals null and never equals a number, so switching
                // between null and a value always notifies.
                if (FixedCallConnectCallerUserId == value) return;
                fixedCallConnectCallerUserId = value;                

                OnPropertyChanged(() => FixedCallConnectCallerUserId);
            }
        }

        /// <summary>
        /// Value fields are copied through the setters, and each list is copied into a new List
        /// holding the same item references. Each setting property is rebuilt as a new object.
        /// Precautions is not copied, and IsInDispatchMode keeps its default false in the result.
        /// </summary>
        public EventViewClientSettingsModel Clone()
		{
			// Runs the setters on a fresh object, so their notifications have no listeners yet;
			// Views starts empty and is filled below.
			var result = new EventViewClientSettingsModel
				{
					ServerSettingHashValue = ServerSettingHashValue,
					ClientId = ClientId,
					LocationMode = LocationMode,	
					NumberOfClientsInGroup = NumberOfClientsInGroup,
					SiteId = SiteId,					
					SpecificNumber = SpecificNumber,
					OnlyShowReminderEvents = OnlyShowReminderEvents,
					IsSettingsPanelExpanded = IsSettingsPanelExpanded,
					IsStaffListPanelExpanded = IsStaffListPanelExpanded,
					Views = new List<UserInterfaceViewModel>(),
					SourceType = SourceType,
					PairedConsoleSystemId = PairedConsoleSystemId,
					PairedConsoleSourceId = PairedConsoleSourceId,

                    EnableCallConnect = EnableCallConnect,
                    FixedCallConnectCallerUserId = FixedCallConnectCallerUserId
				};

			// View items are shared, not copied, so changing IsDefault on a view in the clone also
			// changes it in the source.
			foreach (var item in Views)
			{
				result.Views.Add(item);
			}

			result.Locations = new List<LocationModel>();
			foreach (var item in Locations)
			{
				result.Locations.Add(item);
			}

			result.CapturedConsoleIds = new List<string>();
			foreach (var item in CapturedConsoleIds)
			{
				result.CapturedConsoleIds.Add(item);
			}

			result.DisabledLocations = new List<int>();
			// Goes through the getter, so a null source list yields an empty copy rather than an
			// exception.
			foreach (var item in DisabledLocations)
			{
				result.DisabledLocations.Add(item);
			}

			result.NumberOfAvailableLocationsToFilter = NumberOfAvailableLocationsToFilter;

			result.ExpandedLocations = new List<int>();
            // Only this list and DisabledLocations tolerate null; the other loops throw
            // NullReferenceException if their source is null.
            if (ExpandedLocations != null)
            {
                foreach (var item in ExpandedLocations)
                {
                    result.ExpandedLocations.Add(item);
                }
            }

			result.EventKinds = new List<EventKindModel>();
			foreach (var item in EventKinds)
			{
				result.EventKinds.Add(item);
			}

			result.Organizations = new List<OrganizationModel>();
			foreach (var item in Organizations)
			{
				result.Organizations.Add(item);
			}

			result.EventViewClientSettingProperties = new List<EventViewClientSettingPropertyModel>();
			// Each property is rebuilt rather than shared, so the copy's Value can change without
			// touching the source.
			foreach (var item in EventViewClientSettingProperties)
			{
				var prop = new EventViewClientSettingPropertyModel
					{
						Id = item.Id,
						Name = item.Name,
						Description = item.Description,
						PropertyType = item.PropertyType,
						Value = item.Value
					};
				result.EventViewClientSettingProperties.Add(prop);
			}

			return result;
		}

		/// <summary>
		/// Appends selected values to one string and returns its hash: client and site identity,
		/// the reminder and call-connect flags, each view's id, default flag, priority filter and
		/// sort, then the ids of locations, disabled locations, event kinds, properties with their
		/// values, and organizations. LocationMode, SpecificNumber, panel states, Precautions and
		/// console pairing are not included, so changing them leaves the fingerprint unchanged.
		/// </summary>
		public int CalculateFingerprint()
		{
			var sb = new StringBuilder();
			sb.Append(ClientId);
			sb.Append(SiteId);
			sb.Append(OnlyShowReminderEvents);
			sb.Append(EnableCallConnect);
			// A null FixedCallConnectCallerUserId appends nothing to the text.
			sb.Append(FixedCallConnectCallerUserId);

			foreach (var item in Views)
			{
				sb.Append(item.Id);
				sb.Append(item.IsDefault);
				sb.Append(item.PriorityFilter);	
				sb.Append(item.PrioritySort);
			}

			foreach (var item in Locations)
			{
				// Values are appended without separators, so location ids 1,23 and 12,3 produce
				// the same text and fingerprint. Order matters, though: 1,2 gives "12" and 2,1
				// gives "21".
				sb.Append(item.Id);
			}

			foreach (var item in DisabledLocations)
			{
				sb.Append(item);
			}

			foreach (var item in EventKinds)
			{
				sb.Append(item.Id);
			}

			foreach (var item in EventViewClientSettingProperties)
			{
				sb.Append(item.Id);
				sb.Append(item.Value);
			}

			foreach (var item in Organizations)
			{
				sb.Append(item.Id);
			}

			// Different strings can hash to the same int, so equal fingerprints suggest but don't
			// prove equal settings.
			return sb.ToString().GetHashCode();
		}
	}
}
