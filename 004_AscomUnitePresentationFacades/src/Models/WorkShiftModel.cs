/*
 * Describes one work shift: its area, name, start, length, kind, activation state and template
 * item, with End, IsCurrent, IsPassed and the activation flags computed from them. NeedsActivation
 * and IsPartiallyActivated are derived, so the IsChanged and UnavailableIntegrationIds setters
 * raise notifications for them too. Only IsCurrent treats static and dynamic shifts differently;
 * End and IsPassed always use the full Start date.
 */
using System;
using System.Globalization;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class WorkShiftModel : TimestampModel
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

        AssignmentAreaModel assignmentArea;
        public AssignmentAreaModel AssignmentArea
        {
            get { return assignmentArea; }
            set
            {
                assignmentArea = value;
                OnPropertyChanged(() => AssignmentArea);
            }
        }

        string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        DateTime start;
        public DateTime Start
        {
            get { return start; }
            set
            {
                start = value;
                OnPropertyChanged(() => Start);
            }
        }

        TimeSpan length;
	    public TimeSpan Length
        {
            get { return length; }
            set 
            { 
                length = value;
				OnPropertyChanged(() => Length);
            }
        }

        bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                OnPropertyChanged(() => IsActive);
            }
        }

        bool isChanged;
        public bool IsChanged
        {
            get { return isChanged; }
            set
            {
                isChanged = value;
                OnPropertyChanged(() => IsChanged);
                OnPropertyChanged(()=>NeedsActivation);
            }
        }

        Guid userAssignmentsVersion;
        public Guid UserAssignmentsVersion
        {
            get { return userAssignmentsVersion; }
            set
            {
                userAssignmentsVersion = value;
                OnPropertyChanged(() => UserAssignmentsVersion);
            }
        }

        public DateTime End
        {
            // Start plus Length; an 8-hour shift starting at 22:00 ends at 06:00 on the next date.
            get { return Start.Add(Length); }
        }

        /// <summary>
        /// Dynamic shifts compare full dates. Static shifts compare only the time of day, wrapping
        /// past midnight, so a shift starting at 22:00 still counts as current at 02:00. The exact
        /// start instant is included.
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                TimeSpan currentTimeOfDay;
                // Only Dynamic uses full dates; every other kind takes the time-of-day branch.
                if (IsDynamic)
                {
                    var now = DateTime.Now;
                    // The end instant itself is excluded.
                    return Start <= now && now < End;
                }
                else
                {
                    // Equals Length, since End is Start plus Length.
                    var timeDifference = End - Start;
                    currentTimeOfDay = DateTime.Now.TimeOfDay - Start.TimeOfDay;
                    if (currentTimeOfDay < TimeSpan.Zero)
                        currentTimeOfDay = currentTimeOfDay.Add(TimeSpan.FromDays(1));
                    // For a 22:00 start of 8 hours, at 07:00 the offset is 7 - 22 = -15 h, plus 24
                    // gives 9 h, not below 8 h, so not current; a length of 24 hours or more is
                    // current at every time of day.
                    return currentTimeOfDay < timeDifference;
                }
            }
        }

        public bool IsPassed
        {
            // Compares full dates even for static shifts, so a static shift whose End has passed
            // stays passed whatever the time of day.
            get { return DateTime.Now >= End; }
        }

        public WorkShiftTemplateItemModel WorkShiftTemplateItem
        {
            get { return workShiftTemplateItem; }
            set
            {
                workShiftTemplateItem = value;
                OnPropertyChanged(() => WorkShiftTemplateItem);
            }
        }

        WorkShiftKind workShiftKind;
        public WorkShiftKind WorkShiftKind
        {
            get { return workShiftKind; }
            set
            {
                workShiftKind = value;
                OnPropertyChanged(() => WorkShiftKind);
            }
        }

        bool isBase;
        public bool IsBase
        {
            get { return isBase; }
            set
            {
                isBase = value;
                OnPropertyChanged(() => IsBase);
            }
        }

        string unavailableIntegrationIds;
        public string UnavailableIntegrationIds
        {
            get { return unavailableIntegrationIds; }
            set
            {
                unavailableIntegrationIds = value;
                // Both derived flags read this field, so they are announced with it.
                OnPropertyChanged(() => NeedsActivation);
                OnPropertyChanged(() => IsPartiallyActivated);
                OnPropertyChanged(() => UnavailableIntegrationIds);
            }
        }

        public bool NeedsActivation
        {
            get
            {
                // A shift that is unchanged but has a non-empty UnavailableIntegrationIds still
                // needs activation; only an unchanged shift with a null or empty string does not.
                return IsChanged || IsPartiallyActivated;
            }
        }

        public bool IsPartiallyActivated
        {
            get
            {
                return !string.IsNullOrEmpty(unavailableIntegrationIds);
            }
        }

        public bool IsStatic
        {
            get { return WorkShiftKind == WorkShiftKind.Static; }
        }

        public bool IsDynamic
        {
            get { return WorkShiftKind == WorkShiftKind.Dynamic; }
        }

        WorkShiftTemplateItemModel workShiftTemplateItem;

        public override string ToString()
        {
            // Uses the invariant culture, so Start and Length format the same whatever the UI
            // culture; a non-base shift leaves an empty slot between kind and name.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6}", WorkShiftKind, IsBase ? "base" : string.Empty, name, start, length, isActive ? "active" : "inactive", isChanged ? "changed" : "not changed");
        }
    }
}
