using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// Text block of the header and list titles (014, 022).
    /// </summary>
    public class AscomTextBlock : TextBlock
    {
    }
}
