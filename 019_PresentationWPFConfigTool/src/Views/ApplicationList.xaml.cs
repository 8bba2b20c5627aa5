using System.Windows.Controls;
using Ascom.Unite.Presentation;

namespace Presentation.WPF.ConfigTool.Views
{
    /// <summary>
    /// Start page of the content region ("ApplicationList", where the back buttons return): holds
    /// the widget regions the modules' widgets are exported to.
    /// </summary>
    [ViewExport(RegionName = "ContentRegion")]
    public partial class ApplicationList : UserControl
    {
        public ApplicationList()
        {
            this.InitializeComponent();
        }
    }
}
