using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Controls
{
    /// <summary>
    /// List of groups (029 UnitStaffUserControl).
    /// </summary>
    public class GroupList : ItemsControl
    {
    }
}
