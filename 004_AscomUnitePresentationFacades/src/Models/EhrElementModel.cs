/*
 * Represents one EHR element with its match rule, flags and the mappings beneath it. Comparison
 * selects a rule, and choosing 0 wipes Criteria. IsDirty combines the element's own flag with the
 * dirty state of every mapping in EhrMappings, and setting IsDirty copies the flag into CanSave.
 * Setting CanEdit pushes the value down to each current mapping. Several flags, such as Required,
 * Mandatory and Order, are stored without any OnPropertyChanged call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EhrElementModel : NotificationModel
    {
        /// <summary>
        /// This list is static, so every element shares it. Index 0 is the entry that the
        /// Comparison setter treats as no condition.
        /// </summary>
        private static List<string> comparisonList = new List<string>()
        {
            "No Condition",
            "Equals",
            "Does Not Equal",
            "Contains",
            "Does Not Contain",
            "Is Not Empty",
        };

        public List<string> ComparisonList
        {
            get { return comparisonList; }
            set
            {
                // Replacing the list here replaces it for every instance, yet only this instance
                // calls OnPropertyChanged.
                comparisonList = value;
                this.OnPropertyChanged(() => ComparisonList);
            }
        }

        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    id = value;
                    this.OnPropertyChanged(() => Id);
                }
            }
        }

        private string displayName;
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    this.OnPropertyChanged(() => DisplayName);
                }
            }
        }

        private string protocolName;
        public string ProtocolName
        {
            get { return protocolName; }
            set
            {
                if (protocolName != value)
                {
                    protocolName = value;
                    this.OnPropertyChanged(() => ProtocolName);
                }
            }
        }

        private string criteria;
        public string Criteria
        {
            get { return criteria; }
            set
            {
                if (criteria != value)
                {
                    criteria = value;
                    this.OnPropertyChanged(() => Criteria);
                }
            }
        }

        private int comparison;
        public int Comparison
        {
            get { return comparison; }
            set
            {
                if (comparison != value)
                {
                    comparison = value;

                    //Remove Criteria when No Condition is selected
                    if (comparison == 0)
                    {
                        // This goes through the property, so Criteria's own notification fires
                        // before the Comparison one. For example, changing Comparison from 3 to 0
                        // while Criteria is "abc" leaves Criteria empty.
                        Criteria = string.Empty;
                    }
                    this.OnPropertyChanged(() => Comparison);
                }                
            }
        }

        /// <summary>
        /// This and the plain properties that follow (Required, IsAttribute, Mandatory,
        /// RepeatingSegment, Order) only store the value; no OnPropertyChanged call follows a
        /// change.
        /// </summary>
        private bool visibleInUi;
        public bool VisibleInUi
        {
            get { return this.visibleInUi; }
            set
            {
                this.visibleInUi = value;
            }
        }

        private bool required;
        public bool Required
        {
            get { return this.required; }
            set
            {
                this.required = value;
            }
        }

        private bool isAttribute;
        public bool IsAttribute
        {
            get { return this.isAttribute; }
            set
            {
                this.isAttribute = value;
            }
        }

        private bool mandatory;
        public bool Mandatory
        {
            get { return this.mandatory; }
            set
            {
                this.mandatory = value;
            }
        }


        private string repeatingSegment;
        public string RepeatingSegment
        {
            get { return this.repeatingSegment; }
            set
            {
                this.repeatingSegment = value;
            }
        }

        private int order;
        public int Order
        {
            get { return this.order; }
            set
            {
                this.order = value;
            }
        }

        private bool isDirty;
        public bool IsDirty
        {
            // Returns true when the element's own flag is set, otherwise when any mapping reports
            // IsDirty; ToList takes a snapshot before Any walks it. For example, with the own flag
            // false and one of three mappings dirty, the result is true. With no mappings and the
            // flag false, the result is false.
            get
            {
                if (this.isDirty)
                {
                    return true;
                }

                //Check if any in EhrElementMapping is dirty
                return this.mappings.ToList().Any(m => m.IsDirty);
            }
            set
            {
                // Only the element's own flag is compared here. A dirty mapping therefore triggers
                // no notification for this element. Setting false leaves the getter returning true
                // while any mapping is still dirty.
                if (this.isDirty != value)
                {
                    this.isDirty = value;

                    //Update CanSave property
                    CanSave = this.isDirty;
                    this.OnPropertyChanged(() => IsDirty);
                }
            }
        }

        private bool canEdit;
        public bool CanEdit
        {
            get
            {
                return this.canEdit;
            }
            set
            {
                // Propagation happens only on a real change and reaches only the mappings present
                // now. Items copied in later through EhrMappings keep their own CanEdit.
                if (this.canEdit != value)
                {
                    this.canEdit = value;

                    //set CanEdit for all ehrmappings
                    foreach (var ehrElementMapping in this.EhrMappings)
                    {
                        ehrElementMapping.CanEdit = value;
                    }

                    this.OnPropertyChanged(() => CanEdit);
                }
            }
        }

        private bool canSave;
        public bool CanSave
        {
            get { return canSave; }
            set
            {
                if (this.canSave != value)
                {
                    this.canSave = value;

                    this.OnPropertyChanged(() => CanSave);
                }
            }
        }

        private bool canCancel;
        public bool CanCancel
        {
            get { return this.canCancel; }
            set
            {
                if (this.canCancel != value)
                {
                    this.canCancel = value;
                    this.OnPropertyChanged(() => CanCancel);
                }
            }
        }

        private readonly ObservableCollection<EhrMappingModel> mappings = new ObservableCollection<EhrMappingModel>();
        public ObservableCollection<EhrMappingModel> EhrMappings
        {
            get { return this.mappings; }
            set
            {
                // The guard skips reassigning the same instance. Without it, the collection would
                // be cleared before being iterated and would end up empty.
                if (Equals(value, this.mappings)) return;
                this.mappings.Clear();
                foreach (var val in value)
                {
                    this.mappings.Add(val);
                }

                this.OnPropertyChanged(() => EhrMappings);
            }
        }

        private int ehrIntegrationId;
        /// <summary>
        /// Stored without an OnPropertyChanged call, like the flags above.
        /// </summary>
        public int EhrIntegrationId
        {
            get { return this.ehrIntegrationId; }
            set
            {
                this.ehrIntegrationId = value;
            }
        }

    }
}
