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
    /// AscomLogoIcon
    /// </summary>
    public partial class AscomLogoIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AscomLogoIcon" /> class.
        /// </summary>
        public AscomLogoIcon()
        {
            // Loads AscomLogoIcon.xaml and binds the LayoutRoot and Layer_1 fields; code touching
            // those fields before this call finds them null.
            this.InitializeComponent();
        }
    }
}
