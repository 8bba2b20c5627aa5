/*
 * Code-behind for an icon control. The constructor loads its XAML through InitializeComponent, and
 * IconWidth is a double dependency property with a default of 24.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for CompetenceCredentialIcon.xaml
    /// </summary>
    public partial class CompetenceCredentialIcon
    {
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(CompetenceCredentialIcon), new PropertyMetadata((double)24));

        public CompetenceCredentialIcon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only wraps GetValue and SetValue, since bindings and styles write the property directly.
        /// </summary>
        public double IconWidth
        {
            get
            {
                return (double)this.GetValue(IconWidthProperty);
            }

            set
            {
                this.SetValue(IconWidthProperty, value);
            }
        }
    }
}
