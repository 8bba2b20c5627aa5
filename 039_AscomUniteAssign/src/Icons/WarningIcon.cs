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
    /// WarningIcon
    /// </summary>
    public partial class WarningIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WarningIcon" /> class.
        /// </summary>
        public WarningIcon()
        {
            // Loads the markup in WarningIcon.xaml and connects its named elements; if this call
            // is removed, the control is created but draws nothing.
            this.InitializeComponent();
        }
    }
}
