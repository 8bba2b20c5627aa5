using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// The sunken border.  This is a content Control that allows the user to place
    /// a single element in its content control.  If this is more than 1 ui element, it 
    /// will only show the first child.
    /// </summary>
    public class SunkenBorder : ContentControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SunkenBorder"/> class.
        /// </summary>
        public SunkenBorder()
        {
            // The instance-level key makes the theme style declared for the SunkenBorder type
            // supply the template. Without a matching style, the control renders no chrome.
            this.DefaultStyleKey = typeof(SunkenBorder);
        }
    }
}
