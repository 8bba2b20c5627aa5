/*
 * Holds one filter row, a text and an Id; each setter raises a change notification only when the
 * new value differs from the stored one.
 */
namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
    public class FilterEntryModel : NotificationModel
    {   
        
        private string filterText;
        public string FilterText
        {
            get { return filterText; }
            set
            {
                // Strings compare by content here, so re-assigning equal text fires nothing.
                if (filterText != value)
                {
                    filterText = value;
                    OnPropertyChanged(() => FilterText);
                }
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
                    OnPropertyChanged(() => Id);
                }
            }
        }

    }
}
