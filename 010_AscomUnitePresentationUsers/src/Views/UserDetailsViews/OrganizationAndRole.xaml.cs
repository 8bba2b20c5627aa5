namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.Windows.Controls;
    using System.Windows.Input;
    using Ascom.Unite.Presentation.Users.ViewModels;
    using Ascom.Unite.Presentation.Users.Resources;

    /// <summary>
    /// The organization and role.
    /// </summary>
    public partial class OrganizationAndRole
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="OrganizationAndRole" /> class.
        /// </summary>
        public OrganizationAndRole()
        {
            // InitializeComponent connects the ScrollViewer to the wheel handler declared in the
            // XAML.
            this.InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Get the DataContext as an <see cref="UserDetailsViewModel" />
        /// </summary>
        private UserDetailsViewModel ViewModel => this.DataContext as UserDetailsViewModel;

        #endregion

        #region Methods

        /// <summary>
        ///     The selected item in the organization tree view changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedPropertyChangedEventArgs{Object}" /> instance containing the event data.</param>
        // ReSharper disable once RedundantAssignment
        private void SelectExpandTreeViewSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
        }

        /// <summary>
        ///     Callback executed when a key is released in the organization tree view.
        /// </summary>
        /// <param name="sender">Callback <paramref name="sender" /></param>
        /// <param name="e">Handle <paramref name="e" /> key-up.</param>
        private void OrganizationTreeViewKeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        ///     Callback executed when the left mouse button is released on a tree text block.
        /// </summary>
        /// <param name="sender">Callback <paramref name="sender" /></param>
        /// <param name="e">Handle <paramref name="e" /> mouse left button up.</param>
        private void TreeTextBlockMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        ///     Callback executed when a tree text box loses focus.
        /// </summary>
        /// <param name="sender">Callback <paramref name="sender" /></param>
        /// <param name="e">Handle <paramref name="e" /> lost focus.</param>
        private void TreeTextBoxLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        ///     Callback executed when a key is pressed in a tree text box.
        /// </summary>
        /// <param name="sender">Callback <paramref name="sender" /></param>
        /// <param name="e">Handle <paramref name="e" /> key-down.</param>
        private void TreeTextBoxKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        ///     Callback executed when a key is released in a tree text box.
        /// </summary>
        /// <param name="sender">Callback <paramref name="sender" /></param>
        /// <param name="e">Handle <paramref name="e" /> key-up.</param>
        private void TreeTextBoxKeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        ///     Callback executed upon roller actions PreviewMouseWheel. Scrolls the
        ///     scroll viewer by the wheel delta and marks the event as handled.
        /// </summary>
        /// <param name="sender">Callback <paramref name="sender" /></param>
        /// <param name="e">Handle <paramref name="e" /> mouse wheel event.</param>
        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The cast assumes this handler is attached only to a ScrollViewer, as in the XAML;
            // any other sender throws InvalidCastException.
            var scrollviewer = (ScrollViewer)sender;

            // A positive Delta means the wheel rolled away from the user, so subtracting it
            // scrolls up. One notch of 120 moves the offset back by 120 units, and
            // ScrollToVerticalOffset clamps the result to the scrollable range.
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);

            // Marking the preview event handled stops the inner TreeView from also scrolling, so
            // each wheel notch moves the content only once.
            e.Handled = true;
        }
        #endregion
    }
}
