/*
 * Code-behind for the staff-scheduling shell, exported for navigation as "ManageStaffShell" and
 * shared. MEF injects its view model, which becomes the DataContext.
 */
using System.Windows.Controls;
using Ascom.Unite.Presentation;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift;
using System.ComponentModel.Composition;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views
{
	[ViewExport("ManageStaffShell")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class ManageStaffShell : UserControl
	{

		public ManageStaffShell()
		{
			InitializeComponent();
		}

		[Import]
		public ManageStaffShellViewModel ViewModel
		{
			// Returns null if DataContext holds another type.
			get { return DataContext as ManageStaffShellViewModel; }
			set { DataContext = value; }
		}
	}
}
