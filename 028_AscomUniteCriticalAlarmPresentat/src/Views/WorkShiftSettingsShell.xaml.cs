using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views
{
    /// <summary>
    /// The work shift settings screen, shown in the system setup content region.
    /// </summary>
    [ViewExport("WorkShiftSettingsShell")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class WorkShiftSettingsShell : UserControl
    {
        public WorkShiftSettingsShell()
        {
            InitializeComponent();
        }

        [Import]
        public WorkShiftSettingsShellViewModel ViewModel
        {
            get => DataContext as WorkShiftSettingsShellViewModel;
            set => DataContext = value;
        }

        private void UnitList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The unit list shows the selected site's organizations; the view model works on the
            // unit's id and saves its settings through the site it was listed under. The list also
            // selects the unit the view model already has (its SelectedValue follows it), which is
            // not a new choice.
            if (((ListBox)sender).SelectedItem is OrganizationModel organization && organization.Id != ViewModel.SelectedOrganization?.Id)
            {
                ViewModel.SelectedOrganization = new OrganizationUiModel { Id = organization.Id, Name = organization.Name, Site = ViewModel.SelectedSite };
            }
        }
    }
}
