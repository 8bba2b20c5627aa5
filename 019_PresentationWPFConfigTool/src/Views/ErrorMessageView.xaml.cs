using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Silverlight.ViewModels;

namespace Presentation.WPF.ConfigTool.Views
{
    /// <summary>
    /// Shows a system error with its details as tooltip.
    /// </summary>
    [Export]
    public partial class ErrorMessageView : UserControl
    {
        public ErrorMessageView()
        {
            this.InitializeComponent();
            this.DataContext = new ErrorMessageViewModel();
        }
    }
}
