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
    /// InfoIcon
    /// </summary>
    public partial class InfoIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InfoIcon" /> class.
        /// </summary>
        public InfoIcon()
        {
            // Loads the markup in InfoIcon.xaml and connects its named elements; if this call is
            // removed, the control is created but draws nothing.
            this.InitializeComponent();
        }
    }
}
