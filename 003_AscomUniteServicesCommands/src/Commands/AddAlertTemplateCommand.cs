/*
 * Describes an alert template: the alert fields inherited from SendAlertCommand, plus a name, the
 * organization, the choice lists offered to a sender and a Locked flag for each field. Validate
 * first runs the inherited ValidateCommon, then the template rules, then ValidateCategories. All
 * of them add to the same Errors dictionary, and validation passes only when that dictionary ends
 * up empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddAlertTemplateCommand : SendAlertCommand
    {
        /// <summary>
        /// OrganizationId is a public field rather than a property, and DataMember still puts it in
        /// the contract. Validate does not check either Required attribute in this class.
        /// </summary>
        [DataMember, System.ComponentModel.DataAnnotations.Required]
        public int OrganizationId;

        [DataMember,System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; }

        [DataMember]
        public bool SubjectLocked { get; set; }

        [DataMember]
        public bool BodyLocked { get; set; }

        /// <summary>
        /// The choice lists start empty when the object is built with new.
        /// </summary>
        [DataMember]
        public ICollection<AlertCategoryEnum> CategoryList { get; set; } = new List<AlertCategoryEnum>();

        [DataMember]
        public bool CategoryLocked { get; set; }

        [DataMember]
        public ICollection<AlertColorEnum> ColorList { get; set; } = new List<AlertColorEnum>();

        [DataMember]
        public bool ColorLocked { get; set; }

        [DataMember]
        public ICollection<AlertPriorityEnum> PriorityList { get; set; } = new List<AlertPriorityEnum>();

        [DataMember]
        public bool PriorityLocked { get; set; }

        [DataMember]
        public ICollection<AlertIndicationEnum> IndicationList { get; set; } = new List<AlertIndicationEnum>();

        [DataMember]
        public bool IndicationLocked { get; set; }

        [DataMember]
        public bool RepetitionsMaxNumberLocked { get; set; }

        [DataMember]
        public bool RepetitionsIntervalTimeLocked { get; set; }

        [DataMember]
        public ICollection<AlertResponseOptionEnum> ResponseOptionList { get; set; } = new List<AlertResponseOptionEnum>();

        [DataMember]
        public bool ResponseOptionLocked { get; set; }

        [DataMember]
        public bool TimeToLiveLocked { get; set; }

        [DataMember]
        public bool RetainTimeLocked { get; set; }

        [DataMember]
        public bool RecipientsLocked { get; set; }

        [DataMember]
        public bool IncludeLocation { get; set; }

        [DataMember]
        public bool LocationLocked { get; set; }
                        
        [DataMember]
        public ICollection<AlertOrganizationOrLocationWithOptionsContract> OrganizationWithOptionsList { get; set; } = new List<AlertOrganizationOrLocationWithOptionsContract>();

        [DataMember]
        public ICollection<AlertOrganizationOrLocationWithOptionsContract> LocationWithOptionsList { get; set; } = new List<AlertOrganizationOrLocationWithOptionsContract>();

        [DataMember]
        public ICollection<LocationParentKindContract> LocationParentsToDisplayInAlert { get; set; } = new List<LocationParentKindContract>();

        /// <summary>
        /// This flag is nullable, unlike the other flags, so leaving it unset is different from
        /// false.
        /// </summary>
        [DataMember]
        public bool? IncludeSenderInAlert { get; set; }

        [DataMember]
        public bool IncludeSenderInAlertLocked { get; set; }

        [DataMember]
        public int RequiredNumberOfAvailableRecipients { get; set; }

        [DataMember]
        public bool AllowScheduling { get; set; }

        [DataMember]
        public bool MultiDeviceModeLocked { get; set; }

        public override bool Validate()
        {
            // The common alert checks run before the template checks, and both add to Errors. This
            // method neither creates nor clears the dictionary itself.
            ValidateCommon();
            ValidateAlertTemplateSpecific();
            
            return !Errors.Any();
        }

        private void ValidateAlertTemplateSpecific()
        {
            // Name must be 1 to 100 characters long. An empty name, or one of 101 characters, adds
            // a Name error.
            if (Name.Length > 100 || Name.Length < 1)
                Errors.Add("Name", "Name cannot be longer than 100 characters or shorter than one character.");

            // This fails only when both texts are empty and both are locked. For example, an empty
            // subject and body with only SubjectLocked set passes.
            if (string.IsNullOrEmpty(Subject) && string.IsNullOrEmpty(Body) && SubjectLocked && BodyLocked)
                Errors.Add("Subject", "Subject cannot be empty if Body is empty if SubjectLocked=true and BodyLocked=true.");

            // An empty user and group list is an error only when TeamRecipientId is also null and
            // RecipientsLocked is true. With recipients unlocked, no recipients at all is
            // accepted.
            if (UserRecipientIds.Any() == false && GroupRecipientIds.Any() == false)
            {
                if (TeamRecipientId == null && RecipientsLocked)
                    Errors.Add("UserRecipientIds, GroupRecipientIds or TeamRecipientId", "No recipients found and RecipientsLocked=true");
            }

            ValidateCategories();
        }

        private void ValidateCategories()
        {
            // A template may not pick any category listed here. Any other AlertCategoryEnum value
            // passes.
            var invalidCategories = new[]
                {
                    AlertCategoryEnum.Monitoring, AlertCategoryEnum.Personal, AlertCategoryEnum.NurseCall, AlertCategoryEnum.AssistanceCall,
                    AlertCategoryEnum.LavatoryCall, AlertCategoryEnum.MedicalCall, AlertCategoryEnum.PMTechnical, AlertCategoryEnum.Task, AlertCategoryEnum.Failure,
                    AlertCategoryEnum.BloodFiltration, AlertCategoryEnum.BloodGasAnalyzer, AlertCategoryEnum.AnesthesiaDeliverUnit, AlertCategoryEnum.HeartLungMachine,
                    AlertCategoryEnum.Incubator, AlertCategoryEnum.InfusionPump, AlertCategoryEnum.Ventilator
                };

            // CategoryList goes through NullAsEmpty before the Intersect, and the forbidden values
            // that were picked are turned into one string. The error is added only when that
            // string is non-empty, and it names the values found.
            var invalidCategoriesPicked = CategoryList.NullAsEmpty().Intersect(invalidCategories).ToString(c => c.ToString());

            if (!string.IsNullOrEmpty(invalidCategoriesPicked))
                Errors.Add("CategoryList", "CategoryList contains invalid item(s): " + invalidCategoriesPicked);
        }

        public override string ToString()
        {
            // Recipient ids are rendered with the extension ToString. The summary shows the users,
            // groups, name, subject and body, but none of the lock flags.
            var users = UserRecipientIds.ToString(id => id.ToString());
            var groups = GroupRecipientIds.ToString(id => id.ToString());
            return "AddAlertTemplateCommand '" + Name + "' to users: " + users + ", groups: " + groups +  " subj: " + Subject + " body: " + Body;
        }
    }
}
