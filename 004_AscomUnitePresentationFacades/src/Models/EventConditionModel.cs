/*
 * Holds one event condition: the element id it tests, the value to test against, integer codes for
 * comparison and comparison type, and an optional template id. Each setter calls OnPropertyChanged
 * on every assignment.
 */
using System;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EventConditionModel : TimestampModel
    {
        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => Id);
            }
        }

        private int eventElementId;
        public int EventElementId
        {
            get { return eventElementId; }
            set
            {
                this.eventElementId = value;
                this.OnPropertyChanged(() => EventElementId);
            }
        }

        /// <summary>
        /// Kept as a string whatever the element's data is; no conversion happens here.
        /// </summary>
        private string eventElementValue;
        public string EventElementValue
        {
            get { return eventElementValue; }
            set
            {
                this.eventElementValue = value;
                this.OnPropertyChanged(() => EventElementValue);
            }
        }
        
        /// <summary>
        /// Comparison and ComparisonType are raw integers with no range check, so any int is
        /// accepted.
        /// </summary>
        private int comparison;
        public int Comparison
        {
            get { return comparison; }
            set
            {
                this.comparison = value;
                this.OnPropertyChanged(() => Comparison);
            }
        }

        private int comparisonType;
        public int ComparisonType
        {
            get { return comparisonType; }
            set
            {
                this.comparisonType = value;
                this.OnPropertyChanged(() => ComparisonType);
            }
        }

        /// <summary>
        /// Nullable, so a condition can exist without a template id.
        /// </summary>
        private Guid? templateId;
        public Guid? TemplateId
        {
            get { return templateId; }
            set
            {
                this.templateId = value;
                this.OnPropertyChanged(() => TemplateId);
            }
        }
    }
}
