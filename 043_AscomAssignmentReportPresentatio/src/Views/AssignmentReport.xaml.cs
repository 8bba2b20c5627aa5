/*
 * Code-behind of the shared report view, exported under the same "AssignmentReport" key the module
 * registers. MEF sets ViewModel into the DataContext, and every row load shows or collapses the
 * grid's last two columns.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Ascom.AssignmentReport.Presentation.Module.WPF.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.AssignmentReport.Presentation.Module.WPF.Views
{
    [ViewExport("AssignmentReport")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class AssignmentReport : UserControl
    {
        public AssignmentReport()
        {
            InitializeComponent();
        }

        [Import]
        public AssignmentReportViewModel ViewModel
        {
            get { return DataContext as AssignmentReportViewModel; }
            set { DataContext = value; }
        }

        private void Assignments_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            var grid = sender as DataGrid;
            if (grid != null)
            {
                // A null view model counts as having no such items, because the ?. yields null and
                // null != true.
                if (this.ViewModel?.LocationSpecificCatchNetItemsExist != true)
                {
                    // ensure that Location Specific Catch and Net Item Columns are not visible
                    grid.Columns[grid.Columns.Count - 1].MaxWidth = 0;
                    grid.Columns[grid.Columns.Count - 2].MaxWidth = 0;
                    return;
                }
            }

            // Resetting MaxWidth to infinity on each row load lets the columns reappear once the
            // flag turns true after they were collapsed.
            grid.Columns[grid.Columns.Count - 1].MaxWidth = double.PositiveInfinity;
            grid.Columns[grid.Columns.Count - 2].MaxWidth = double.PositiveInfinity;
        }
    }
}
