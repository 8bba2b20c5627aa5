using System.ComponentModel.Composition;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views
{
    /// <summary>
    /// The Integrations screen the system setup navigation opens (exported view name "Integrations").
    /// </summary>
    [ViewExport("Integrations")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Integrations
    {
        public Integrations()
        {
            InitializeComponent();
        }

        [Import]
        public IntegrationsViewModel ViewModel
        {
            get { return DataContext as IntegrationsViewModel; }
            set { DataContext = value; }
        }
    }
}
