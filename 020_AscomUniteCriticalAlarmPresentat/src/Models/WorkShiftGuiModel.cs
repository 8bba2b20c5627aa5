/*
 * Bindable data for one work shift: identity, timing, kind, assignment area, selection and
 * activation state. Each setter stores its field and raises a change for its own property, even
 * when the value is unchanged. The IsChanged and UnavailableIntegrationIds setters also raise
 * NeedsActivation and IsPartiallyActivated, which hold no state and are computed from those two
 * fields on every read.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    public class WorkShiftGuiModel : BindableBase
    {
        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        private DateTime start;
        /// <summary>
        /// Start and Length are kept separately, and no end time is derived here.
        /// </summary>
        public DateTime Start
        {
            get { return start; }
            set
            {
                start = value;
                OnPropertyChanged(() => Start);
            }
        }

        private TimeSpan length;
        public TimeSpan Length
        {
            get { return length; }
            set
            {
                length = value;
                OnPropertyChanged(() => Length);
            }
        }

        private bool active;
        public bool IsActive
        {
            get { return active; }
            set
            {
                active = value;
                OnPropertyChanged(() => IsActive);
            }
        }

        private bool selected;
        public bool IsSelected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        private bool changed;
        public bool IsChanged
        {
            get { return changed; }
            set
            {
                changed = value;
                OnPropertyChanged(() => IsChanged);
                // NeedsActivation is computed from IsChanged, so its bindings are told to re-read
                // as well.
                OnPropertyChanged(() => NeedsActivation);
            }
        }

        private Guid userAssignmentsVersion;
        public Guid UserAssignmentsVersion
        {
            get { return userAssignmentsVersion; }
            set
            {
                userAssignmentsVersion = value;
                OnPropertyChanged(() => UserAssignmentsVersion);
            }
        }

        /// <summary>
        /// Backing field for IndexFromCurrent, declared apart from its property further down.
        /// </summary>
        private int indexFromCurrent;

        private WorkShiftKind workShiftKind;
        public WorkShiftKind WorkShiftKind
        {
            get { return workShiftKind; }
            set
            {
                workShiftKind = value;
                OnPropertyChanged(() => WorkShiftKind);
            }
        }

        private bool isBase;
        public bool IsBase
        {
            get { return isBase; }
            set
            {
                isBase = value;
                OnPropertyChanged(() => IsBase);
            }
        }

        private string unavailableIntegrationIds;
        public string UnavailableIntegrationIds
        {
            get { return unavailableIntegrationIds; }
            set
            {
                unavailableIntegrationIds = value;
                // Both derived flags read this field, so they are announced together with the
                // property itself.
                OnPropertyChanged(() => NeedsActivation);
                OnPropertyChanged(() => IsPartiallyActivated);
                OnPropertyChanged(() => UnavailableIntegrationIds);
            }
        }

        public bool NeedsActivation
        {
            // Example: with IsChanged false and UnavailableIntegrationIds null or empty this is
            // false; with IsChanged false and any non-empty string it is true through
            // IsPartiallyActivated.
            get { return IsChanged || IsPartiallyActivated; }
        }

        public bool IsPartiallyActivated
        {
            // Reads the field directly, and null and empty both count as not partially activated.
            get { return !String.IsNullOrEmpty(unavailableIntegrationIds); }
        }

        public int IndexFromCurrent
        {
            get { return indexFromCurrent; }
            set
            {
                indexFromCurrent = value;
                OnPropertyChanged(() => IndexFromCurrent);
            }
        }

        private AssignmentAreaModel assignmentArea;
        public AssignmentAreaModel AssignmentArea
        {
            get { return assignmentArea; }
            set
            {
                assignmentArea = value;
                OnPropertyChanged(() => AssignmentArea);
            }
        }

        public override string ToString()
        {
            // No culture is given, so the output follows the current culture. Start, Length and
            // the kind are left out.
            return string.Format("{0}, IsSelected: {1}, IsActive: {2}, IsChanged: {3}, Index: {4}", Name, IsSelected, IsActive, IsChanged, IndexFromCurrent);
        }
    }
}
