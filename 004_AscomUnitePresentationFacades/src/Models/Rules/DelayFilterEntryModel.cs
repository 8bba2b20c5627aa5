/*
 * Holds one delay-filter row for binding: a filter text, an integer delay and an Id. Each setter
 * compares the new value with the stored one and raises a change notification only when they
 * differ, so assigning the same value again fires nothing. DelayFilterModel keeps a collection of
 * these rows.
 */
namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
    public class DelayFilterEntryModel : NotificationModel
    {   
        private string filterText;

        public string FilterText
        {
            get { return filterText; }
            set
            {
                // String != compares contents, so assigning an equal but separate string raises no
                // notification.
                if (filterText != value)
                {
                    filterText = value;
                    OnPropertyChanged(() => FilterText);
                }
            }
        }

        private int delay;
        public int Delay
        {
            get 
            { 
                return delay; 
            }
            set
            {
                if (delay != value)
                {
                    delay = value;
                    OnPropertyChanged(() => Delay);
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
