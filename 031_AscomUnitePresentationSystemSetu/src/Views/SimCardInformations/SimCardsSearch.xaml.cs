/*
 * Search box for SIM cards. Pressing Return publishes the text box contents as a
 * SimCardsSearchEvent through the Prism event aggregator, and subscribers to that event do the
 * searching. The aggregator and a fallback SimCardsSearchViewModel are both taken from the service
 * locator, and only when a locator provider is configured.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.SimCardInformations;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;

namespace Ascom.Unite.Presentation.SystemSetup.Views.SimCardInformations
{
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "Copied from open source project.")]
    public partial class SimCardsSearch : UserControl
    {
        /// <summary>
        /// This field is assigned only in the constructor, and only when a locator provider is set.
        /// SearchKeyUp relies on it to publish.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        public SimCardsSearch()
        {
            this.InitializeComponent();

            if (ServiceLocator.IsLocationProviderSet && this.eventAggregator == null)
            {
                this.eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            }

            if (ServiceLocator.IsLocationProviderSet && this.DataContext == null)
            {
                this.ViewModel = new SimCardsSearchViewModel(ServiceLocator.Current.GetInstance<IEventAggregator>());
            }
        }

        public SimCardsSearchViewModel ViewModel
        {
            get => this.DataContext as SimCardsSearchViewModel;
            set => this.DataContext = value;
        }

        private void SearchKeyUp(object sender, KeyEventArgs e)
        {
            // Other keys publish nothing, so one search is requested per Return instead of one per
            // keystroke.
            if (e.Key == Key.Return)
            {
                this.eventAggregator.GetEvent<SimCardsSearchEvent>().Publish(this.searchTextBox.Text);
            }
        }
    }
}
