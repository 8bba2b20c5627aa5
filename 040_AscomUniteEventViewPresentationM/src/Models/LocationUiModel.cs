/*
 * Holds one node of the client's location tree: its id, name, selection and enabled flags, child
 * locations and attached organizations. Each scalar setter stores the value and then raises a
 * change notification through TimestampModel's OnPropertyChanged, so bound views refresh. The two
 * collections are fixed per node and notify through ObservableCollection when items are added or
 * removed.
 */
namespace Ascom.Unite.EventView.Presentation.Module.Models
{
    using System.Collections.ObjectModel;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// A location in the client's location tree, with its selection and enabled state.
    /// </summary>
    public class LocationUiModel : TimestampModel
    {
        private int id;
        private string name;
        private bool isSelected;
        /// <summary>
        /// A new node starts enabled and unselected.
        /// </summary>
        private bool isEnabled = true;

        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                // The notification is raised on every set, even when the value does not change.
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;
                this.OnPropertyChanged(() => this.IsSelected);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;
                this.OnPropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Never replaced after construction, so a binding to it stays valid. LocationConverter
        /// fills it with converted child nodes.
        /// </summary>
        public ObservableCollection<LocationUiModel> Locations { get; } = new ObservableCollection<LocationUiModel>();

        public ObservableCollection<OrganizationModel> Organizations { get; } = new ObservableCollection<OrganizationModel>();
    }
}
