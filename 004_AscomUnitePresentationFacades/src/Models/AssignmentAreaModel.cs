/*
 * Holds an assignment area for binding: identity, escalation limit, shift and address flags, work
 * shift strategy, its organization and roles, plus catch net state. Most setters store and notify
 * unconditionally, but the two Uses flags notify only when the value actually changes.
 * NeedsCatchNetActivation and IsPartiallyActivated have no setters and are computed from
 * IsCatchNetChanged and the raw UnavailableIntegrationIds string, so the setters of those inputs
 * also raise notifications for the computed properties.
 */
using System;
using System.Collections.Generic;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// AssignmentAreaModel is the model for AssignmentArea, which represents
    /// a PRIMARY or SECONDARY department (affiliated customer & group of workers) in UNITE system. Partially represents DTO AssignmentArea.
    /// USED IN ASBUILT2.
    /// </summary>
    public class AssignmentAreaModel : TimestampModel
    {
        #region Properties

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

        private string name;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        private string description;

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// MaxEscalationLevels is stored as given; no range check is applied here.
        /// </summary>
        private int maxEscalationLevels;

        public int MaxEscalationLevels
        {
            get
            {
                return maxEscalationLevels;
            }
            set
            {
                maxEscalationLevels = value;
                OnPropertyChanged(() => MaxEscalationLevels);
            }
        }

        private bool usesFunctionalDeviceAddresses;

        public bool UsesFunctionalDeviceAddresses
        {
            get
            {
                return usesFunctionalDeviceAddresses;
            }
            set
            {
                // Only a real change stores and notifies; assigning the current value does
                // nothing, unlike most setters in this class.
                if (usesFunctionalDeviceAddresses != value)
                {
                    usesFunctionalDeviceAddresses = value;
                    OnPropertyChanged(() => UsesFunctionalDeviceAddresses);
                }                
            }
        }

        private bool usesAutomaticShiftStart;

        public bool UsesAutomaticShiftStart
        {
            get
            {
                return usesAutomaticShiftStart;
            }
            set
            {
                if (usesAutomaticShiftStart != value)
                {                 
                    usesAutomaticShiftStart = value;
                    OnPropertyChanged(() => UsesAutomaticShiftStart);
                }                
            }
        }

        private bool isReadOnly;

        /// <summary>
        /// Determines whether this instance is read only.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                isReadOnly = value;
                OnPropertyChanged(() => IsReadOnly);
            }
        }

        private bool isCatchNetChanged;

        public bool IsCatchNetChanged
        {
            get
            {
                return isCatchNetChanged;
            }
            set
            {
                isCatchNetChanged = value;
                OnPropertyChanged(() => IsCatchNetChanged);
                // NeedsCatchNetActivation reads this flag, so its notification is raised here or
                // bound views would keep the old computed value.
                OnPropertyChanged(() => NeedsCatchNetActivation);
            }
        }

        private string unavailableIntegrationIds;

        public string UnavailableIntegrationIds
        {
            get { return unavailableIntegrationIds; }
            set
            {
                unavailableIntegrationIds = value;
                // Keeps the parsed list in step with the raw text by converting it with the
                // ToIntList extension, passing 0; the list setter then raises the list's own
                // notification.
                UnavailableIntegrationIdList = value.ToIntList(0);
                //Triggers
                OnPropertyChanged(() => NeedsCatchNetActivation);
                // Both computed properties depend on the raw string, so they are notified whenever
                // it is replaced.
                OnPropertyChanged(() => IsPartiallyActivated);
                OnPropertyChanged(() => UnavailableIntegrationIds);
            }
        }

        private List<int> unavailableIntegrationIdList;

        /// <summary>
        /// Assigning the list directly does not touch the raw string, so IsPartiallyActivated and
        /// NeedsCatchNetActivation do not follow it; only the UnavailableIntegrationIds setter
        /// updates both.
        /// </summary>
        public List<int> UnavailableIntegrationIdList
        {
            get { return unavailableIntegrationIdList; }
            set
            {
                unavailableIntegrationIdList = value;
                OnPropertyChanged(() => UnavailableIntegrationIdList);
            }
        }

        public bool NeedsCatchNetActivation
        {
            get
            {
                // True when either input holds; for example IsCatchNetChanged false with
                // UnavailableIntegrationIds set to "4,9" gives true through IsPartiallyActivated.
                return IsCatchNetChanged || IsPartiallyActivated;
            }
        }

        public bool IsPartiallyActivated
        {
            get
            {
                // Any non-empty string counts, whatever its content; null or empty gives false.
                return !String.IsNullOrEmpty(unavailableIntegrationIds);
            }
        }

        private WorkShiftStrategy workShiftStrategy;

        public WorkShiftStrategy WorkShiftStrategy
        {
            get
            {
                return workShiftStrategy;
            }
            set
            {
                workShiftStrategy = value;
                OnPropertyChanged(() => WorkShiftStrategy);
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

        private IEnumerable<AssignmentRoleModel> assignmentRoles;

        /// <summary>
        /// AssignmentRoles is replaced as a whole reference; changes inside the sequence raise no
        /// notification from this model.
        /// </summary>
        public IEnumerable<AssignmentRoleModel> AssignmentRoles
        {
            get
            {
                return assignmentRoles;
            }
            set
            {
                assignmentRoles = value;
                OnPropertyChanged(() => AssignmentRoles);
            }
        }

        /// <summary>
        /// Zones and ZonesVersionGuid are auto-properties, so assigning them raises no change
        /// notification.
        /// </summary>
        public ICollection<ZoneModel> Zones { get; set; }
        public Guid ZonesVersionGuid { get; set; }

        #endregion

        public override string ToString()
        {
            // A null Name is printed as the text null, so the summary can be built for any
            // instance.
            return $"{Id}: {Name ?? "null"} MaxLevels: {MaxEscalationLevels}, Strategy: {WorkShiftStrategy}, IsReadOnly: {IsReadOnly}, IsCatchNetChanged: {IsCatchNetChanged}";
        }
    }
}
