namespace Ascom.Unite.Assign.Icons
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    /// <summary>
    /// BadgeIcon
    /// </summary>
    public partial class BadgeIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BadgeIcon" /> class.
        /// </summary>
        public BadgeIcon()
        {
            // Loads the markup in BadgeIcon.xaml and connects its named elements; if this call is
            // removed, the control is created but draws nothing.
            this.InitializeComponent();
        }
    }
}
