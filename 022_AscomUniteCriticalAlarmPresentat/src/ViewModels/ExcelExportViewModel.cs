/*
 * Drives the Excel export dialog for one unit. The export command asks the user for a target .xlsx
 * path, builds a header and a report from the unit and the two option flags, and writes the file
 * on a background task. While writing, BusyWaiter is marked busy under the key "ExcelExport", and
 * the command's can-execute predicate reads BusyWaiter.IsBusy. On success an information dialog is
 * shown and the supplied close action runs. If building or writing the report fails, an error
 * dialog is shown instead. The option flags are read only when the report is built, so they must
 * be set before the command runs.
 */
using System;
using System.ComponentModel.Composition;
using System.Resources;
using System.Reflection;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Excel;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.ViewModels;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels
{
    /// <summary>
    /// Excel export view model.
    /// </summary>
    public class ExcelExportViewModel : BindableBase
    {
        /// <summary>
        /// Looks up the localized dialog captions and the text passed to the header and report; it
        /// is shared by all instances.
        /// </summary>
        private static readonly ResourceManager ResourceManagerInstance = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Runs after a successful export. It may be null, since the call site uses a
        /// null-conditional invoke.
        /// </summary>
        private Action closeWindowAction;
        private bool shouldIncludePatientNames;
        private bool shouldOnlyShowBeds;
        private UnitGuiModel unit;

        /// <summary>
        /// The unit supplies the name and current work shift used in the default file name, and it
        /// is passed to both the header and the report.
        /// </summary>
        public ExcelExportViewModel(UnitGuiModel unit, Action closeWindowAction)
        {
            this.unit = unit;
            this.BusyWaiter = new BusyWaiter();
            this.ExportCommand = new DelegateCommand(DoExport, () => !this.BusyWaiter.IsBusy);
            this.closeWindowAction = closeWindowAction;
        }

        public DelegateCommand ExportCommand { get; }

        public BusyWaiter BusyWaiter { get; private set; }

        public bool ShouldIncludePatientNames
        {
            get => this.shouldIncludePatientNames;

            set
            {
                this.shouldIncludePatientNames = value;
                OnPropertyChanged(() => this.ShouldIncludePatientNames);
            }
        }

        public bool ShouldOnlyShowBeds
        {
            get => this.shouldOnlyShowBeds;

            set
            {
                this.shouldOnlyShowBeds = value;
                OnPropertyChanged(() => this.ShouldOnlyShowBeds);
            }
        }

        /// <summary>
        /// This is async void because it is the command's handler. The try block catches failures
        /// raised while building or writing the report and while showing the success dialog.
        /// </summary>
        private async void DoExport()
        {
            var dlg = new SaveFileDialog();
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The time format yyyy-MM-ddTHHmmss leaves out colons, which Windows file names do not
            // allow.
            dlg.FileName = $"{this.unit.UnitName}-{this.unit.CurrentWorkShift.Name}-{DateTime.Now.ToString("yyyy-MM-ddTHHmmss")}";
            dlg.DefaultExt = ".xlsx";
            dlg.Filter = "(.xlsx)|*.xlsx";

            bool? result = dlg.ShowDialog();
            // Both true and null count as confirmation; only an explicit false skips the export.
            if (result != false)
            {
                try
                {
                    // The lock is checked after the save dialog closes, so a lock that happened
                    // while the user chose a path stops the export before any file is written. The
                    // return also skips the success dialog and the close action.
                    if (AutoLockControl.IsLocked)
                    {
                        AutoLockControl.ShowOperationAbortedMessageBox();
                        return;
                    }

                    var header = new ExcelHeader(this.unit, ResourceManagerInstance, ClaimsIdentitySessionManager.Current.User.ClaimsIdentity);
                    using (var patientAssignment = new ExcelReport(header, this.unit, ResourceManagerInstance, this.ShouldIncludePatientNames, this.ShouldOnlyShowBeds))
                    {
                        try
                        {
                            this.BusyWaiter.SetBusyState("ExcelExport", true);
                            // The write runs on a thread-pool thread; the await resumes on the UI
                            // context, so the dialogs below are shown from there.
                            await Task.Run(() => patientAssignment.ToExcelFile(dlg.FileName));
                        }
                        finally
                        {
                            // The busy state is cleared even when the write throws, before the
                            // outer catch shows the error dialog.
                            this.BusyWaiter.SetBusyState("ExcelExport", false);
                        }
                    }

                    CommonDialogHelpers.ShowInformationDialog(ResourceManagerInstance, "ExcelExport_Popup_Success_Header", "ExcelExport_Popup_Success_Body", ModalDialogIconType.Information);
                    this.closeWindowAction?.Invoke();
                }
                catch (Exception)
                {
                    // The exception details are discarded; the user sees only the localized error
                    // text.
                    CommonDialogHelpers.ShowInformationDialog(ResourceManagerInstance, "ExcelExport_Popup_Error_Header", "ExcelExport_Popup_Error_Body", ModalDialogIconType.Error);
                }
            }
        }
    }
}
