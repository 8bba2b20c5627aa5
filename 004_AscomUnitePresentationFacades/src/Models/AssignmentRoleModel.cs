/*
 * Holds an assignment role for binding and validation: identity, owning area, role type, mandatory
 * flag, chat and notification receiver flags, sort order, name, voice number, assignee limit and
 * its event levels. Some setters assign and notify directly, others go through the base
 * SetProperty with a reference to the field. Name and VoiceNumber carry DataAnnotations limits
 * that apply only when a validator checks the object; the setters themselves accept any value.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for for domain AssignmentRole. Partially represents DTO AssignmentRole. USED in ASbuilt2.
    /// </summary>
    public class AssignmentRoleModel : TimestampModel
    {
        /// <summary>
        /// Starts as an empty list so EventLevels is non-null until a caller assigns null.
        /// </summary>
        private ICollection<EventLevelModel> eventLevels = new List<EventLevelModel>();

        #region Properties

        /// <summary>
        /// An auto-property, so changes to DisciplineId raise no notification; it can hold null.
        /// </summary>
        public int? DisciplineId { get; set; }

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

        private int assignmentAreaId;

        public int AssignmentAreaId
        {
            get
            {
                return assignmentAreaId;
            }
            set
            {
                assignmentAreaId = value;
                OnPropertyChanged(() => AssignmentAreaId);
            }
        }

        private AssignmentRoleTypeEnumModel assignmentRoleType;

        public AssignmentRoleTypeEnumModel AssignmentRoleType
        {
            get
            {
                return assignmentRoleType;
            }
            set
            {
                assignmentRoleType = value;
                OnPropertyChanged(() => AssignmentRoleType);
            }
        }

        /// <summary>
        /// Protected so derived classes can read or set the field directly, for instance from an
        /// override of the virtual Mandatory property, without raising the notification.
        /// </summary>
        protected bool mandatory;

        /// <summary>
        /// Required on a non-nullable bool is always satisfied, since the boxed value is never
        /// null.
        /// </summary>
        [Required]
        public virtual bool Mandatory
        {
            get
            {
                return mandatory;
            }
            set
            {
                mandatory = value;
                OnPropertyChanged(() => Mandatory);
            }
        }        

        private bool allowRoleChat;

        /// <summary>
        ///  Gets or sets the value indicating whether role can see and filter message events on dashboard.
        /// </summary>
        public bool AllowRoleChat
        {
            get
            {
                return allowRoleChat;
            }
            set
            {
                SetProperty(ref allowRoleChat, value);                
            }
        }

        private int sortOrder;

        public int SortOrder
        {
            get
            {
                return sortOrder;
            }
            set
            {
                sortOrder = value;
                OnPropertyChanged(() => SortOrder);
            }
        }

        private string name;

        //Note: It is not possible to modify the nullable status to false! Same goes for the Max length.
        [Required]
        [StringLength(50)]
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

        private string voiceNumber;

        //Note: It is not possible to modify the nullable status to false! Same goes for the Max length.
        [StringLength(15)]
        public string VoiceNumber
        {
            get
            {
                return voiceNumber;
            }
            set
            {
                voiceNumber = value;
                OnPropertyChanged(() => VoiceNumber);
            }
        }        

        public ICollection<EventLevelModel> EventLevels
        {
            get
            {
                return eventLevels;
            }
            set
            {
                // The setter replaces the reference rather than filling the existing list, so the
                // caller's collection is shared with this model and null can be stored.
                eventLevels = value;
                OnPropertyChanged(() => EventLevels);
            }
        }

        private int userRole_Id;

        public int UserRole_Id
        {
            get
            {
                return userRole_Id;
            }
            set
            {
                SetProperty(ref userRole_Id, value);
            }
        }

        private bool isSystemStatusNotificationReceiver;

        public bool IsSystemStatusNotificationReceiver
        {
            get
            {
                return isSystemStatusNotificationReceiver;
            }
            set
            {
                SetProperty(ref isSystemStatusNotificationReceiver, value);
            }
        }

        private bool isShiftStatusNotificationReceiver;

        public bool IsShiftStatusNotificationReceiver
        {
            get
            {
                return isShiftStatusNotificationReceiver;
            }
            set
            {
                SetProperty(ref isShiftStatusNotificationReceiver, value);
            }
        }

        private int maxNoOfAssignees;

        public int MaxNoOfAssignees
        {
            get
            {
                return maxNoOfAssignees;
            }
            set
            {
                SetProperty(ref maxNoOfAssignees, value);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Formats as Id, Name and role type separated by spaces, with the role type printed as its
        /// enum name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Id, Name, AssignmentRoleType);
        }

        #endregion
    }
}
