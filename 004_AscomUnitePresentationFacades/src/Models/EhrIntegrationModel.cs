/*
 * Groups an EHR integration's id and description with two collections, message fields and
 * categories. Each collection is kept in a fixed ObservableCollection but exposed as ICollection.
 * Id and Description call OnPropertyChanged on every assignment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EhrIntegrationModel : TimestampModel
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

        private string description;
        public string Description
        {
            get { return description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => Description);
            }
        }


        private readonly ObservableCollection<MessageFieldModel> messageFields = new ObservableCollection<MessageFieldModel>();
        public ICollection<MessageFieldModel> MessageFields
        {
            get { return this.messageFields; }
            set
            {
                // The same-instance guard is needed because Clear would otherwise empty the source
                // being copied. Any other ICollection is copied item by item into the fixed
                // collection. No OnPropertyChanged call follows, so only collection events signal
                // the change.
                if (Equals(value, this.messageFields)) return;

                this.messageFields.Clear();
                foreach (var messageFieldModel in value)
                {
                    this.messageFields.Add(messageFieldModel);
                }
            }
        }

        private readonly ObservableCollection<EhrCategoryModel> ehrCategories = new ObservableCollection<EhrCategoryModel>();
        public ICollection<EhrCategoryModel> EhrCategories
        {
            get { return this.ehrCategories; }
            set
            {
                // Same copy-in pattern as MessageFields.
                if (Equals(value, this.ehrCategories)) return;

                this.ehrCategories.Clear();
                foreach (var ehrCategoryModel in value)
                {
                    this.ehrCategories.Add(ehrCategoryModel);
                }
            }
        }
    }
}
