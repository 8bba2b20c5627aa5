/*
 * Code-behind for the shared synchronization navigation view, exported by name. Its only job is to
 * take the imported navigation view model and use it as the DataContext.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization;
using Prism.Wpf;

namespace Ascom.Unite.Presentation.SystemSetup.Views.Synchronization
{
    [ViewExport("SynchronizationNavigation")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SynchronizationNavigation
    {
        public SynchronizationNavigation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter assigns the DataContext directly. The getter yields null when the DataContext
        /// is of another type.
        /// </summary>
        [Import]
        public SynchronizationNavigationViewModel ViewModel
        {
            get => DataContext as SynchronizationNavigationViewModel;
            set => DataContext = value;
        }
    }
}
