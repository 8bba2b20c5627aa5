namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using Prism.Commands;

    /// <summary>
    /// The FilterEntryViewModel class.
    /// Extend the functionality of the FilterEntryModel class.
    /// </summary>
    public class FilterEntryViewModel : FilterEntryModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterEntryViewModel"/> class.
        /// </summary>
        public FilterEntryViewModel()
        {
            // The entry to clear comes in as the command parameter.
            this.ClearCommand = new DelegateCommand<FilterEntryViewModel>(this.Clear, this.CanClear);
        }

        /// <summary>
        /// Gets the clear command.
        /// </summary>
        public DelegateCommand<FilterEntryViewModel> ClearCommand { get; private set; }

        private void Clear(FilterEntryViewModel entry)
        {
            // The emptied entry is removed by the parent's CleanUp when the node is saved.
            entry.FilterText = string.Empty;
        }

        private bool CanClear(FilterEntryViewModel arg)
        {
            // Clearing is always allowed, even when the text is already empty.
            return true;
        }
    }
}
