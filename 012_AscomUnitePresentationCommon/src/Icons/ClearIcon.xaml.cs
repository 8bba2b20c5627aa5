using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Common.Icons
{
    /// <summary>
    /// Interaction logic for ClearIcon.xaml
    /// </summary>
    public partial class ClearIcon : UserControl
    {
        /// <summary>
        /// FillBrushProperty
        /// </summary>
        public static readonly DependencyProperty FillBrushProperty = DependencyProperty.Register("FillBrush", typeof(Brush), typeof(ClearIcon), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(255, 58, 85, 105))));

        /// <summary>
        /// Initializes a new instance of the <see cref="ClearIcon"/> class.
        /// Represents an Clear icon
        /// </summary>
        public ClearIcon()
        {
            // Builds the content from ClearIcon.xaml, which can bind to FillBrush.
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the brush to paint the inner part of the icon.
        /// </summary>
        /// <value>The brush to paint the inner part of the icon.</value>
        public Brush FillBrush
        {
            get { return (Brush)this.GetValue(FillBrushProperty); }
            set { this.SetValue(FillBrushProperty, value); }
        }
    }
}
