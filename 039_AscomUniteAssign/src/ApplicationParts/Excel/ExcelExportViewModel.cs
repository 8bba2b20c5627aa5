/*
 * Backs the export dialog: it holds the two option flags bound to the view and runs the export
 * when ExportCommand fires. Initialize has to be called first, because it creates the ExcelEngine
 * from the unit name, the current user and the shift data. An export asks for a target file, stops
 * if the application is auto-locked, and runs the engine on a background task under a busy
 * indicator. On success it shows a confirmation and closes the window; on any failure it logs the
 * exception and shows an error message.
 */
using Ascom.Unite.Presentation.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.Assign.ApplicationParts.ExcelExport;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Controls;
using Microsoft.Win32;
using Prism.Commands;

namespace Ascom.Unite.Assign.ApplicationParts.Excel
{
    public class ExcelExportViewModel : ViewModelBase
    {
        private ExcelEngine excelEngine;
        private Window view;
        private bool shouldIncludePatientNames;
        private bool shouldOnlyShowBeds;
        private ExportInformationModel informationModel;
        /// <summary>
        /// The command is wired here, but it relies on Initialize and on View being set before it
        /// runs.
        /// </summary>
        public ExcelExportViewModel()
        {
            BusyWaiter = new BusyWaiter();
            ExportCommand = new DelegateCommand(ExcelExport);
        }

        public Window View { get => view; set => view = value; }
        public BusyWaiter BusyWaiter { get; private set; }
        public DelegateCommand ExportCommand { get; }
        public bool ShouldIncludePatientNames
        {
            get => shouldIncludePatientNames;
            set
            {
                shouldIncludePatientNames = value;
                OnPropertyChanged(() => ShouldIncludePatientNames);
            }
        }

        public bool ShouldOnlyShowBeds
        {
            get => shouldOnlyShowBeds;
            set
            {
                shouldOnlyShowBeds = value;
                OnPropertyChanged(() => ShouldOnlyShowBeds);
            }
        }

        public void Initialize(IShellViewModel svm, IUniteFacade facade, ExportInformationModel informationModel)
        {
            base.Initialize(svm, facade);
            this.informationModel = informationModel;
            // The unit name and user are read once here, so a later change to the current unit
            // does not reach this engine.
            excelEngine = new ExcelEngine(informationModel, ShellViewModel.CurrentUnit.Name, facade.CurrentUser);
        }

        /// <summary>
        /// async void: an exception thrown inside the try is caught below rather than being lost
        /// with an unobserved task.
        /// </summary>
        private async void ExcelExport()
        {
            var saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                FileName = ShellViewModel.CurrentUnit.Name + "-" + informationModel.WorkShift.Name + "-" + DateTime.Now.ToString("yyyy-MM-ddTHHmmss"),
                DefaultExt = ".xlsx",
                Filter = "(.xlsx)|*.xlsx"
            };

            // ShowDialog returns bool?, and a false result means the user cancelled, so nothing is
            // written.
            if (saveFileDialog.ShowDialog() == false)
            {
                return;
            }

            try
            {
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                // The busy indicator is disposed when the background export finishes, before the
                // success dialog appears.
                using (new WaitCursor(BusyWaiter, nameof(ExcelExport)))
                {
                    // The option flags are read inside the task, so they take their values at the
                    // moment the export actually runs.
                    await Task.Run(() => { excelEngine.Export(saveFileDialog.FileName, ShouldIncludePatientNames, ShouldOnlyShowBeds); });
                }
                ShellViewModel.ShowInformationDialog(Strings.ExcelExport_Popup_Success_Header, Strings.ExcelExport_Popup_Success_Body, FeedbackKind.Success);
                // Setting DialogResult on a window opened with ShowDialog closes it and reports
                // success to the caller.
                View.DialogResult = true;
            }
            catch (Exception ex)
            {
                ShellViewModel.History.AddException(ex, nameof(ExcelExportDialog), nameof(ExcelExport));
                ShellViewModel.ShowInformationDialog(Strings.ExcelExport_Popup_Error_Header, Strings.ExcelExport_Popup_Error_Body, FeedbackKind.Error);
            }
        }
    }
}
