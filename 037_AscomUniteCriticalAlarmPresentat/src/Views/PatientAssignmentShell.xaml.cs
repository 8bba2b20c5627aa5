/*
 * Code-behind for the patient-assignment shell, exported for navigation as
 * "PatientAssignmentShell" and shared. MEF injects its view model, which becomes the DataContext.
 */
using System.Windows.Controls;
using Ascom.Unite.Presentation;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift;
using System.ComponentModel.Composition;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views
{
	[ViewExport("PatientAssignmentShell")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class PatientAssignmentShell : UserControl
	{

		public PatientAssignmentShell()
		{
			InitializeComponent();
		}

		[Import]
		public PatientAssignmentShellViewModel ViewModel
		{
			// Returns null if DataContext holds another type.
			get { return DataContext as PatientAssignmentShellViewModel; }
			set { DataContext = value; }
		}
	}
}
