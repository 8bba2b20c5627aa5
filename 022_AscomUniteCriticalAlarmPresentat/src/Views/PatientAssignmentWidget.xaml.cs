/*
 * Code-behind for the patient assignment widget. It is exported as a shared MEF part into the
 * application widget region, and its attributes tie it to a widget claim and a license. The
 * imported view model becomes the DataContext. The IWidget focus methods read and write the
 * IsFocused flag of the inner widget control.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// Interaction logic for PatientAssignmentWidget.xaml
    /// </summary>
    [ViewSortHint("200")]
    [ViewExport(RegionName = "ApplicationWidgetRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ClaimsAware("http://ascom.com/unite/claims/widget", "PatientAssignment")]
    [LicenseAware("46", "nUnitsStaffAlloc")]
    public partial class PatientAssignmentWidget : IWidget
    {
        public PatientAssignmentWidget()
        {
            InitializeComponent();
        }

        public IEventAggregator EventAggregator { get; private set; }

        [Import]
        public PatientAssignmentWidgetViewModel ViewModel
        {
            get { return DataContext as PatientAssignmentWidgetViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Focus state is kept on widgetControl.IsFocused, not on WPF keyboard focus.
        /// </summary>
        public void SetFocus(bool state)
        {
            widgetControl.IsFocused = state;
        }

        public bool GetFocus()
        {
            return widgetControl.IsFocused;
        }
    }
}
