/*
 * Route node model holding only a list of filter entries, with the stop filter content template.
 */
using System.Collections.ObjectModel;


namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
public class StopFilterModel : RouteNodeModel
{
    /// <summary>
    /// Readonly, so the setter copies entries into this single collection.
    /// </summary>
    private readonly ObservableCollection<FilterEntryModel> filterEntries = new ObservableCollection<FilterEntryModel>();

    public StopFilterModel()
    {
        ContentTemplateName = "StopFilterTemplate";
    }

    public ObservableCollection<FilterEntryModel> FilterEntries
    {
        get { return filterEntries; }
        set
        {
            // Guards self-assignment, which would otherwise empty the collection before copying
            // from it. value must not be null, as it is enumerated.
            if (Equals(value, filterEntries)) return;
            filterEntries.Clear();
            foreach (var item in value)
            {
                filterEntries.Add(item);
            }
            OnPropertyChanged(() => FilterEntries);
        }
    }

    /// <summary>
    /// Returns a fresh StopFilterModel with default values.
    /// </summary>
    public RouteNodeModel GetNewModel()
    {
        return new StopFilterModel();
    }
}
    }
