using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views
{
    /// <summary>
    /// Dialog that exports the selected integration's template.
    /// </summary>
    public partial class ExportTemplateWindow
    {
        public ExportTemplateWindow(IntegrationsViewModel parent)
        {
            InitializeComponent();
            DataContext = new ExportTemplateViewModel(parent);
        }
    }
}
