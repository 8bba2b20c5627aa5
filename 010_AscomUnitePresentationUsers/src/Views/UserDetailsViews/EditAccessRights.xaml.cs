/*
 * Code-behind for the edit access rights view; its only logic is custom mouse-wheel scrolling of a
 * ScrollViewer.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for EditAccessRights.xaml
    /// </summary>
    public partial class EditAccessRights
    {
        public EditAccessRights()
        {
            InitializeComponent();
        }

        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            // Subtracting the positive upward delta scrolls toward the top; handling the event
            // keeps inner controls from also scrolling.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
