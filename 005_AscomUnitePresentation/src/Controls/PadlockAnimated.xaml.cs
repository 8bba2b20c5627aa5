using System.Windows;
using System.Windows.Media.Animation;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for PadlockAnimated.xaml
    /// </summary>
    public partial class PadlockAnimated
    {
        public PadlockAnimated()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The LOCKING animation cannot be triggered natively from XAML as it result in a
        /// "Storyboard.TargetName cannot be set to target an element that is part of an
        /// XML Namespace { defined outside the UserControl }"
        /// exception.
        /// The reason of that exception is that the VisualStateManager.VisualStateGroups
        /// element defines an XML namespace differently from how the xaml file defines it.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The animation restarts every time the padlock becomes visible, not only the first
            // time.
            if (e.NewValue is bool isVisible && isVisible)
            {
                // FindResource throws when the key is missing, so the null check only guards a
                // resource stored as null.
                var sb = (Storyboard) FindResource(@"Locking");
                sb?.Begin();
            }
        }
    }
}
