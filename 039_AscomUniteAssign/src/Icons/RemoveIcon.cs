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
    /// RemoveIcon
    /// </summary>
    public partial class RemoveIcon : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveIcon" /> class.
        /// </summary>
        public RemoveIcon()
        {
            // Loads RemoveIcon.xaml and binds the Rectangle, Path_0 and Path_1 fields; code
            // touching those fields before this call finds them null.
            this.InitializeComponent();
        }
    }
}
