/*
 * Per-row view model for a delay filter entry that adds a shared list of delay choices and a
 * command that clears a row's filter text.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using Microsoft.Practices.ServiceLocation;

    using Prism.Commands;

    /// <summary>
    /// The DelayFilterEntryViewModel class.
    /// Extend the functionality of the DelayFilterEntryModel class.
    /// </summary>
    public class DelayFilterEntryViewModel : DelayFilterEntryModel
    {
        /// <summary>
        /// Shared by every instance, so all rows bind to the same collection; each pair maps a
        /// display label to seconds, e.g. "2 Min" to 120.
        /// </summary>
        private static ObservableCollection<KeyValuePair<string, int>> delayOptions = new ObservableCollection<KeyValuePair<string, int>>() 
        {
            new KeyValuePair<string, int>("5 Sec", 5),
            new KeyValuePair<string, int>("10 Sec", 10),
            new KeyValuePair<string, int>("15 Sec", 15),
            new KeyValuePair<string, int>("30 Sec", 30),
            new KeyValuePair<string, int>("1 Min", 60),
            new KeyValuePair<string, int>("2 Min", 120)
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="DelayFilterEntryViewModel"/> class.
        /// </summary>
        public DelayFilterEntryViewModel()
        {
            // The command acts on the entry passed as its parameter, which need not be this
            // instance.
            this.ClearCommand = new DelegateCommand<DelayFilterEntryViewModel>(this.Clear, this.CanClear);

            // Starts new rows at the value of the first option, 5 seconds.
            this.Delay = 5;
        }

        /// <summary>
        /// Gets the delay options.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> DelayOptions
        {
            get
            {
                return delayOptions;
            }
        }

        /// <summary>
        /// Gets the clear command.
        /// </summary>
        public DelegateCommand<DelayFilterEntryViewModel> ClearCommand { get; private set; }

        private void Clear(DelayFilterEntryViewModel entry)
        {
            // Only the text is cleared; the chosen Delay is kept.
            entry.FilterText = string.Empty;
        }

        /// <summary>
        /// Always true, so the clear command is never disabled.
        /// </summary>
        private bool CanClear(DelayFilterEntryViewModel arg)
        {
            return true;
        }
    }
}
