/*
 * Code-behind for a WPF control with a single Team dependency property of type object, default
 * null and no change callback.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// Interaction logic for TeamIconUserControlNew.xaml
    /// </summary>
    public partial class TeamIconUserControlNew : UserControl
    {
        /// <summary>
        /// Accepts any object; a change runs no code here, so only the XAML can react to it.
        /// </summary>
        public static readonly DependencyProperty TeamProperty = DependencyProperty.Register(
            "Team",
            typeof(object),
            typeof(TeamIconUserControlNew),
            new PropertyMetadata(null));

        public TeamIconUserControlNew()
        {
            InitializeComponent();
        }

        public object Team
        {
            get => GetValue(TeamProperty);
            set => SetValue(TeamProperty, value);
        }
    }
}
