/*
 * Hosts an export view model taken from the window's resources. The constructor taking an
 * ExportInformationModel initializes that model with the shared shell and facade and hooks its
 * Unload to the window's Unloaded event, while the parameterless constructor only builds the XAML.
 */
using System.Windows;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Models;

namespace Ascom.Unite.Assign.ApplicationParts.ExcelExport
{
    public partial class ExcelExportDialog : Window
    {
        public ExcelExportDialog()
        {
            this.InitializeComponent();
        }

        public ExcelExportDialog(ExportInformationModel printInfo)
        {
            this.InitializeComponent();

            Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade, printInfo);
            Model.View = this;

            Unloaded += (sender, e) => Model.Unload();
        }

        public Excel.ExcelExportViewModel Model => (Excel.ExcelExportViewModel)Resources["ViewModel"];
    }
}
