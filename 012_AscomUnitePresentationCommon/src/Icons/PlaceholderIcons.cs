using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Icons
{
    // Icons for the help splitter (SplitterIcon) and the location kinds in print; blank.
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
