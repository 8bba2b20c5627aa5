/*
 * Describes a route node whose content is a list of DelayFilterEntryModel rows, shown through the
 * template named in the constructor. The entry collection is created once and never replaced;
 * assigning FilterEntries copies the given items into it.
 */
using System;
using System.Collections.ObjectModel;

namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
    public class DelayFilterModel : RouteNodeModel
    {
        
        private readonly ObservableCollection<DelayFilterEntryModel> filterEntries = new ObservableCollection<DelayFilterEntryModel>();
        
        public DelayFilterModel()
            : base()
        {
            ContentTemplateName = "DelayFilterTemplate";
        }

        public ObservableCollection<DelayFilterEntryModel> FilterEntries
        {
            get { return filterEntries; }
            set
            {
                // Assigning the collection to itself returns here; without this, Clear would empty
                // the very list the loop then reads.
                if (Object.Equals(value, filterEntries))
                    return;
                filterEntries.Clear();
                foreach (var item in value)
                    filterEntries.Add(item);
                OnPropertyChanged(() => FilterEntries);
            }
        }

        public RouteNodeModel GetNewModel()
        {
            return new DelayFilterModel();
        }
    }
}
