using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Icons
{
    // Icons that 019 (SplitterIcon) and 022 (location kinds in print) create; blank placeholders.
    public class ToiletIcon : UserControl
    {
    }

    public class RoomIcon : UserControl
    {
    }

    public class CorridorIcon : UserControl
    {
    }

    public class SplitterIcon : UserControl
    {
    }
}
