namespace Ascom.Unite.EventView.Presentation.Module.Models
{
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// An event kind that carries a selection flag for list binding.
    /// </summary>
    public class EventKindSelectableModel : EventKindModel
    {
        private bool isSelected;

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                // Change notification is raised even when the value is unchanged.
                this.isSelected = value;
                this.OnPropertyChanged(() => this.IsSelected);
            }
        }
    }
}
