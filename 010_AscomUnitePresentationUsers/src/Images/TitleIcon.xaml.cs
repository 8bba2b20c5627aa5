/*
 * Code-behind for an icon user control. The constructor loads its markup, and IconWidth is a
 * double dependency property that defaults to 28.
 */
namespace Ascom.Unite.Presentation.Users.Images
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for TitleIcon.xaml
    /// </summary>
    public partial class TitleIcon : UserControl
    {
        public static readonly DependencyProperty IconWidthProperty =
            DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(TitleIcon), new PropertyMetadata((double)28));

        public TitleIcon()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Keep the accessors to GetValue and SetValue alone: XAML bindings and styles bypass them.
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
