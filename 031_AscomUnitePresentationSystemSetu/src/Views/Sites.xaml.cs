using System.ComponentModel.Composition;
using System.Windows;

using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>Interaction logic for Sites.xaml</summary>
    [ViewExport("Sites")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Sites
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Sites"/> class.
        /// </summary>
        public Sites()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the reference to the view model.
        /// </summary>
        [Import]
        public SitesViewModel ViewModel
        {
            // MEF sets this import; the click handlers below read their commands through this
            // getter.
            get { return DataContext as SitesViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Handles the Click event of the PreAddButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void PreAddButtonClick(object sender, RoutedEventArgs e)
        {
            // The click bypasses command binding, so CanExecute is checked first and the command
            // only runs when the view model allows it.
            if (ViewModel.PreAddCommand.CanExecute())
            {
                ViewModel.PreAddCommand.Execute();
            }
        }

        /// <summary>
        /// Handles the Click event of the AddButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void AddButtonClick(object sender, RoutedEventArgs e)
        {
            // The same guard applies to adding: when CanExecute is false the click does nothing.
            if (ViewModel.AddCommand.CanExecute())
            {
                ViewModel.AddCommand.Execute();
            }
        }

        /// <summary>
        /// Handles the Click event of the CloseButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            // Closing is likewise a no-op whenever the view model's CanExecute returns false.
            if (ViewModel.CloseCommand.CanExecute())
            {
                ViewModel.CloseCommand.Execute();
            }
        }
    }
}
