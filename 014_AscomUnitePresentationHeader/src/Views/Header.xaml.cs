/*
 * Code-behind for the shared header view in HeaderRegion, whose DataContext is the imported
 * HeaderViewModel. Its button opens the about window modally with the same view model and centres
 * it over the main window once loaded.
 */
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System.ComponentModel.Composition;
using Ascom.Unite.UtilityLibrary.Extensions;
using ApplicationPropertiesSingleton = Ascom.Unite.ApplicationProperties.ApplicationPropertiesSingleton;
using Ascom.Unite.Presentation.Common.Controls;
using Ascom.Unite.Presentation.Navigation.Views;

namespace Ascom.Unite.Presentation.Header.Views
{
    [ViewExport(RegionName = "HeaderRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Header : UserControl
    {
        [ImportingConstructor]
        public Header()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this import after construction; until then, or if DataContext holds another
        /// type, the getter returns null.
        /// </summary>
        [Import]
        public ViewModels.HeaderViewModel ViewModel
        {
            get { return DataContext as ViewModels.HeaderViewModel; }
            set { DataContext = value; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var aboutWindow = new AboutWindow { DataContext = ViewModel, Owner = Application.Current.MainWindow };
            aboutWindow.Loaded += AboutWindowOnLoaded;
            // Shown after the click has run the about command, which reloads the versions listed.
            Dispatcher.BeginInvoke(new System.Action(() => aboutWindow.ShowDialog()));
        }

        private static void AboutWindowOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Position window in middle of Application Manager window
            var aboutWindow = sender as Window;
            if (aboutWindow == null)
            {
                return;
            }

            Window parentWindow = Application.Current.MainWindow;
            // E.g. main window Top 100, Height 800, about Height 400 gives Top 300; Left 0, Width
            // 1200, about Width 400 gives Left 400.
            aboutWindow.Top = parentWindow.Top + ((parentWindow.Height - aboutWindow.Height) / 2);
            aboutWindow.Left = (parentWindow.Left + (parentWindow.Width / 2)) - (aboutWindow.Width / 2);
        }
    }
}
