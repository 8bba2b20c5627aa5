using System.ComponentModel.Composition;
using System.Windows.Controls;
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

        /// <summary>
        /// A picked unit becomes the view model's current one, which loads its location conditions and CatchNET procedures.
        /// </summary>
        private void IntegrationUnits_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                ViewModel.OnCurrentIntegrationOrganizationChanged(e.AddedItems[0]);
            }
        }
    }
}
