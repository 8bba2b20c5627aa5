using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// Text block of the header and list titles.
    /// </summary>
    public class AscomTextBlock : TextBlock
    {
    }
}
