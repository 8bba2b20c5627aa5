/*
 * Describes one mapping from an EHR element to a message field, with an optional length limit and
 * translation table, plus UI permission flags. Setting MessageField, MaxLength,
 * EhrTranslationTable or EhrElement to something new sets IsDirty, which EhrElementModel.IsDirty
 * reads across its mappings. Nothing here sets IsDirty back to false. The reference setters decide
 * what counts as new by a key rather than by identity: Value, FileName and ProtocolName
 * respectively.
 */
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EhrMappingModel : NotificationModel
    {
        private int id;
        public int Id
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.OnPropertyChanged(() => Id);
                }
            }
        }

        private MessageFieldModel messageField;
        public MessageFieldModel MessageField
        {
            get { return this.messageField; }
            set
            {
                // A change is null becoming non-null, the reverse, or two instances with different
                // Value. A new instance with the same Value is ignored and the old instance is
                // kept, so neither IsDirty nor a notification is triggered.
                if (this.messageField == null && value != null || this.messageField != null && value == null || this.messageField != null && value != null && this.messageField.Value != value.Value)
                {
                    this.messageField = value;
                     IsDirty = true;                        
                    this.OnPropertyChanged(() => MessageField);
                }
            }
        }

        private int? maxLength;
        public int? MaxLength
        {
            get { return maxLength; }
            set
            {
                // This is a nullable comparison: null to 10 or 10 to null counts as a change, but
                // null to null does not.
                if (maxLength != value)
                {
                    maxLength = value;
                    this.IsDirty = true;
                    this.OnPropertyChanged(() => MaxLength);
                }
            }
        }

        private EhrTranslationTableModel ehrTranslationTable;
        public EhrTranslationTableModel EhrTranslationTable
        {
            get { return this.ehrTranslationTable; }
            set
            {
                // Uses the same three-case test keyed on FileName. Assigning a table with another
                // file name, or clearing it to null, marks the mapping changed.
                if (this.ehrTranslationTable == null && value != null || this.ehrTranslationTable != null && value == null || this.ehrTranslationTable != null && value != null && this.ehrTranslationTable.FileName != value.FileName)
                {
                    // The table is stored before the flags change, so handlers reacting to
                    // CanExport or IsDirty already see the new table.
                    this.ehrTranslationTable = value;

                    //Update the CanExport property
                    this.CanExport = true;
                    this.IsDirty = true;
                    this.OnPropertyChanged(() => EhrTranslationTable);
                }
            }
        }

        private EhrElementModel ehrElement;
        public EhrElementModel EhrElement
        {
            get { return this.ehrElement; }
            set
            {
                // Uses the same pattern keyed on ProtocolName, so two element instances sharing a
                // protocol name count as equal.
                if (this.ehrElement == null && value != null || this.ehrElement != null && value == null || this.ehrElement != null && value != null && this.ehrElement.ProtocolName != value.ProtocolName)
                {
                    this.ehrElement = value;
                     IsDirty = true;                    
                    this.OnPropertyChanged(() => EhrElement);
                }
            }
        }

        private bool isDirty;
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                // Guarded so that repeated true assignments from the setters above call
                // OnPropertyChanged only once.
                if (this.isDirty != value)
                {
                    this.isDirty = value;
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
                // Set by EhrElementModel.CanEdit for each mapping in its collection, or assigned
                // directly.
                if (this.canEdit != value)
                {
                    this.canEdit = value;
                    this.OnPropertyChanged(() => CanEdit);
                }
            }
        }

        private bool canImport;
        public bool CanImport
        {
            get
            {
                return this.canImport;
            }
            set
            {
                if (this.canImport != value)
                {
                    this.canImport = value;
                    this.OnPropertyChanged(() => CanImport);
                }
            }
        }

        private bool canExport;
        public bool CanExport
        {
            get
            {
                return this.canExport;
            }
            set
            {
                if (this.canExport != value)
                {
                    this.canExport = value;
                    this.OnPropertyChanged(() => CanExport);
                }
            }
        }

        private bool canSave;

        private bool canDelete;
        public bool CanDelete
        {
            get
            {
                return this.canDelete;
            }
            set
            {
                if (this.canDelete != value)
                {
                    this.canDelete = value;
                    this.OnPropertyChanged(() => CanDelete);
                }
            }
        }

        private bool canCancel;

        private bool canDeleteMapping;
        public bool CanDeleteMapping
        {
            get { return this.canDeleteMapping; }
            set
            {
                // CanDeleteMapping, CanAddMapping and the other Can flags only record a value and
                // notify on change; no logic here derives them.
                if (this.canDeleteMapping != value)
                {
                    this.canDeleteMapping = value;
                    this.OnPropertyChanged(() => CanDeleteMapping);
                }
            }
        }
        
        private bool canAddMapping;
        public bool CanAddMapping
        {
            get { return this.canAddMapping; }
            set
            {
                if (this.canAddMapping != value)
                {
                    this.canAddMapping = value;
                    this.OnPropertyChanged(() => CanAddMapping);
                }
            }
        }
    }
}
