/*
 * Links a user, team, device address and work shift id into one assignment, and derives display
 * and sorting values from them. The derived properties read the stored fields on each call and
 * raise no notifications of their own. Equals and GetHashCode work from OwnerId, WorkShiftId and
 * the Ids of Team, User and DeviceAddress, so separately loaded instances compare equal when those
 * match.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Models
{

	public class WorkShiftAssignmentSmallModel : TimestampModel
	{
		int id;
		public int Id
		{
			get { return id; }
			set
			{
				id = value;
				OnPropertyChanged(() => Id);
			}
		}

		UserModel user = null;
		public UserModel User
		{
			get { return user; }
			set
			{
				user = value;
				OnPropertyChanged(() => User);
			}
		}

		public UserModel CurrentUser
		{
			// Null when there is no device address; otherwise whoever the address reports as its
			// current user.
			get { return DeviceAddress?.CurrentUser; }
		}

		TeamModel team = null;
		public TeamModel Team
		{
			get { return team; }
			set
			{
				team = value;
				OnPropertyChanged(() => Team);
			}
		}

		DeviceAddressModel deviceAddress = null;
		public DeviceAddressModel DeviceAddress
		{
			get { return deviceAddress; }
			set
			{
				deviceAddress = value;
				OnPropertyChanged(() => DeviceAddress);
			}
		}

		public DeviceAddressModel SharedDeviceAddress
		{
			// A user with a main device address gives null; otherwise the first shared address, or
			// null when there is no user or no shared address.
			get { return user?.MainDeviceAddress != null ? null : user?.SharedDeviceAddresses.NullAsEmpty().FirstOrDefault(); }
		}

		int workShiftId;
		public int WorkShiftId
		{
			get { return workShiftId; }
			set
			{
				workShiftId = value;
				OnPropertyChanged(() => WorkShiftId);
			}
		}

		public int OwnerId { get; set; }

		int? rtlsBadgeId;
		public int? RtlsBadgeId
		{
			get { return rtlsBadgeId; }
			set
			{
				rtlsBadgeId = value;
				OnPropertyChanged(() => RtlsBadgeId);
			} 
		}

		public string Title
		{
			get 
			{
				string title = string.Empty;
				// Empty string unless the user, the competence title and a non-blank abbreviation
				// all exist.
				if (user != null && user.CompetenceTitle != null && !string.IsNullOrWhiteSpace(user.CompetenceTitle.Abbreviation))
					title = user.CompetenceTitle.Abbreviation;

				return title; 
			}
		}

		public virtual int SortId
		{
			get { return 0; }
		}

		public bool IsDeviceOnlyAssignment
		{
			get { return user == null || user.IsHidden; }
		}

		public bool IsSharedExtensionAssignment
{
			get
			{
				if (!IsFunctionalPhoneAssignment)
					return false;

				return (DeviceAddress?.Kind == DeviceAddressKindModel.SharedWithDeviceExtension);
			} 
		}

		public bool IsFunctionalPhoneAssignment
		{
			get { return DeviceAddress != null && DeviceAddress.User != null && DeviceAddress.User.IsHidden; }
		}

		public string SortName
		{
			get
			{
				// Sorted as "LastName FirstName", preferring the device address's current user
				// over the assigned user; empty when neither exists.
				if (CurrentUser != null)
					return CurrentUser.LastName + " " + CurrentUser.FirstName;

				return user != null ? user.LastName + ' ' + user.FirstName : string.Empty;
			}
		}

	    public override string ToString()
	    {
	        return string.Format("{0}: [User: {1}], [Team: {2}], [Device: {3}] [Shift:{4}]", Id, User!=null?User.ToString():"null", Team!=null?Team.ToString():"null", DeviceAddress!=null?DeviceAddress.ToString():"null", WorkShiftId);
	    }
        
        public override bool Equals(object obj)
        {
            var other = obj as WorkShiftAssignmentSmallModel;
            if (other == null)
                return false;
            if (OwnerId != other.OwnerId)
                return false;
			// XOR is true when exactly one side is null, which counts as different; when both
			// exist only their Ids are compared.
			if ((Team == null ^ other.Team == null) || Team != null && other.Team != null && (Team.Id!=other.Team.Id))
				return false;
			if ((User == null ^ other.User == null) || User != null && other.User != null && (User.Id != other.User.Id))
				return false;
			if (WorkShiftId != other.WorkShiftId)
				return false;
			if ((DeviceAddress == null ^ other.DeviceAddress == null) || (DeviceAddress != null && other.DeviceAddress != null && DeviceAddress.Id != other.DeviceAddress.Id))
				return false;
			// Id and RtlsBadgeId are not compared, so assignments differing only there are equal.
			return true;
        }

        public override int GetHashCode()
        {
	        // Uses the same fields as Equals, with 0 for a null reference, so equal instances hash
	        // alike. Example: shift 5 and owner 2 give 117; team Id 3 adds 69 for 186; no device
	        // keeps 186; user Id 7 adds 161 for 347.
	        var hash = 23 * workShiftId + OwnerId;
            hash = 23 * (Team == null ? 0 : Team.Id) + hash;
            hash = 23 * (DeviceAddress == null ? 0 : DeviceAddress.Id) + hash;
            hash = 23 * (User == null ? 0 : User.Id) + hash;
            return hash;
        }
    }
}
