/*
 * Code-behind for a badge search box. Each key release copies the text box contents into the view
 * model's SearchText, and Return also runs SearchCommand. The view model comes from an MEF import,
 * or the constructor builds one with the service locator's event aggregator.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.RTLS;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;

namespace Ascom.Unite.Presentation.SystemSetup.Views.RTLS
{
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "Copied from open source project.")]
    public partial class RtlsBadgesSearch : UserControl
    {
        [Import]
        public RtlsBadgesSearchViewModel ViewModel
        {
            get => this.DataContext as RtlsBadgesSearchViewModel;
            set => this.DataContext = value;
        }

        public RtlsBadgesSearch()
        {
            this.InitializeComponent();

            // A view model is built here only when a locator provider is configured and no
            // DataContext has been set yet.
            if (ServiceLocator.IsLocationProviderSet && this.DataContext == null)
            {
                ViewModel = new RtlsBadgesSearchViewModel(ServiceLocator.Current.GetInstance<IEventAggregator>());
            }
        }

        private void SearchKeyUp(object sender, KeyEventArgs e)
        {
            // The text is copied on every key release, so SearchText follows the typing even when
            // Return is never pressed.
            ViewModel.SearchText = this.searchTextBox.Text;
            if (e.Key == Key.Return)
            {
                ViewModel.SearchCommand.Execute();
            }
        }
    }
}
