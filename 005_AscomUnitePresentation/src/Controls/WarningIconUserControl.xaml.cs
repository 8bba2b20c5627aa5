using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for WarningIconUserControl.xaml
    /// </summary>
    public partial class WarningIconUserControl : UserControl
    {
        /// <summary>
        /// Identifies the IconWidth dependency property.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
              "IconWidth",
              typeof(double),
              typeof(WarningIconUserControl),
              new PropertyMetadata(20.0));

        /// <summary>
        /// InitializeComponent loads the XAML, whose root is named iconUserControl. The icon's
        /// visuals can bind to IconWidth through that name. IconWidth defaults to 20.
        /// </summary>
        public WarningIconUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the width of the icon.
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
