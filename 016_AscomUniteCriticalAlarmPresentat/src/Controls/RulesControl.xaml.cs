using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public partial class RulesControl : UserControl
    {
        /// <summary>
        /// Each rule node shows the editor of its kind, from the data templates of its XAML.
        /// </summary>
        public RulesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tab or Return in the last entry of a pass, group or delay filter adds a blank entry, as the stop
        /// filter's control does; the entry box's Tag holds the filter.
        /// </summary>
        private void FilterEntry_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Tab && e.Key != Key.Return)
            {
                return;
            }

            var entryBox = (FrameworkElement)sender;
            switch (entryBox.Tag)
            {
                case PassFilterViewModel passFilter:
                    passFilter.CheckAddNewEntry((FilterEntryViewModel)entryBox.DataContext);
                    break;
                case GroupFilterViewModel groupFilter:
                    groupFilter.CheckAddNewEntry((FilterEntryViewModel)entryBox.DataContext);
                    break;
                case DelayFilterViewModel delayFilter:
                    delayFilter.CheckAddNewEntry((DelayFilterEntryViewModel)entryBox.DataContext);
                    break;
            }
        }
    }
}
