/*
 * Holds an EHR category: an id, a description and a fixed collection of element models. Id and
 * Description call OnPropertyChanged on every assignment, even when the value is unchanged.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EhrCategoryModel : TimestampModel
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

        private readonly ObservableCollection<EhrElementModel> ehrElements = new ObservableCollection<EhrElementModel>();
        public ObservableCollection<EhrElementModel> EhrElements
        {
            get { return this.ehrElements; }
            set
            {
                // The collection instance never changes; a new list is copied into it. Bindings
                // keep the same object and see its Clear and Add events, since no property
                // notification is raised.
                if (Equals(value, this.ehrElements)) return;

                this.ehrElements.Clear();
                foreach (var ehrElement in value)
                {
                    this.ehrElements.Add(ehrElement);
                }
            }
        }
    }
}
