using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// List of groups, as in the unit staff view.
    /// </summary>
    public class GroupList : ItemsControl
    {
    }
}
