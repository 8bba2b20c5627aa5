using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for ErrorIconUserControl.xaml
    /// </summary>
        public partial class ErrorIconUserControl : UserControl
        {
            /// <summary>
            /// The icon width property
            /// </summary>
            public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register("IconWidth", typeof(double), typeof(ErrorIconUserControl), new PropertyMetadata(20.0));

            /// <summary>
            /// Initializes a new instance of the <see cref="ErrorIconUserControl"/> class.
            /// </summary>
            public ErrorIconUserControl()
            {
                // The XAML loaded here is where IconWidth is expected to be consumed; the property
                // itself only stores the value, with a default width of 20.0 when none is set.
                InitializeComponent();
            }

        /// <summary>
        /// Gets or sets the icon width.
        /// </summary>
        /// <value>
        /// The width of the icon.
        /// </value>
        public double IconWidth
        {
            // The cast to double is safe only because the property is registered with
            // typeof(double); setting another type through SetValue fails before reaching here.
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

    }
}
