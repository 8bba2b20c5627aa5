namespace Ascom.Unite.Presentation.Controls
{
    using Ascom.Unite.Presentation.ViewModels;

    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// UserControl showing the application versions.
    /// </summary>
    public partial class ApplicationVersionsControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationVersionsControl"/> class.
        /// </summary>
        public ApplicationVersionsControl()
        {
            // Set before InitializeComponent so bindings created while the XAML loads start out
            // against the control itself; this is replaced by a view model once the control is
            // shown.
            this.DataContext = this;

            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the ViewModel associated with this control.
        /// </summary>
        public ApplicationVersionsViewModel ViewModel
        {
            get
            {
                // Returns null while the DataContext is still the control itself, which is the
                // case until the control first becomes visible.
                return this.DataContext as ApplicationVersionsViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        private void CloseButtonOnClick(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the control's layout space. The next time it is shown, IsVisibleChanged
            // fires again and creates a new view model.
            this.Visibility = Visibility.Hidden;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Creates a fresh view model every time the control becomes visible, so the versions
            // are reloaded on each show.
            if (e.NewValue is bool && (bool)e.NewValue)
            {
                this.ViewModel = new ApplicationVersionsViewModel();
            }
        }
    }
}
