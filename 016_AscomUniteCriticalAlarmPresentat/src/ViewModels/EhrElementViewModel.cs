/*
 * Edits one EHR element and its list of mappings. Prism commands assign message fields to
 * mappings, import and export tab-delimited translation tables, delete mappings or tables, and
 * save the element. Each command's can-execute predicate also writes its result back onto the
 * mapping as a flag. UpdateCommands marks the element dirty and re-queries every command after
 * each edit. Save brackets an asynchronous facade call with busy events, then repopulates the
 * element on the UI synchronization context. EventAggregator is dereferenced without a null check
 * in Save, AddMapping and DeleteMapping, so it must be assigned before those run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System.Xml.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public class EhrElementViewModel : EhrElementModel
    {
        /// <summary>
        /// Upper bound in bytes (1024 × 1024) for an imported file. It is compared with the stream
        /// length, not with a character count.
        /// </summary>
        private const int MaxImportFileSize = 1048576;

        /// <summary>
        /// Tab splits the columns of imported lines and is also passed to the converter that builds
        /// exported text, so the two formats match.
        /// </summary>
        private const char Delimiter = '\t';

        /// <summary>
        /// Both dialogs are created once in the constructor and reused for every import and export.
        /// </summary>
        private readonly OpenFileDialog openFileDialog;

        private readonly SaveFileDialog saveFileDialog;

        /// <summary>
        /// Supplies the title and statement keys for the dialogs and the strings read through
        /// GetStringSafe in the fault handler.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        private IEventAggregator eventAggregator;

        private EhrMappingModel selectedMappingModel;

        /// <summary>
        /// Each command pairs an action with a predicate. The exceptions are
        /// DeleteMappingNoConfirmCommand, which has no predicate and so is always enabled, and
        /// SaveCommand, which takes no parameter.
        /// </summary>
        public EhrElementViewModel()
        {
            openFileDialog = new OpenFileDialog();
            saveFileDialog = new SaveFileDialog();
            ServiceFaultInfoHandler = new ServiceFaultInfoHandler();

            ImportTranslationTableCommand = new DelegateCommand<EhrMappingModel>(ImportTranslationTable, CanImportTranslationTable);
            ExportTranslationTableCommand = new DelegateCommand<EhrMappingModel>(ExportTranslationFile, CanExportTranslationTable);
            DeleteTranslationTableCommand = new DelegateCommand<EhrMappingModel>(DeleteTranslationTable, CanDeleteTranslationTable);
            AddMappingCommand = new DelegateCommand<EhrMappingModel>(AddMapping, CanExecuteAddMapping);
            DeleteMappingCommand = new DelegateCommand<EhrMappingModel>(DeleteMapping, CanExecuteDeleteMapping);
            DeleteMappingNoConfirmCommand = new DelegateCommand<EhrMappingModel>(DeleteMappingNoConfirm);
            SaveCommand = new DelegateCommand(Save, CanSaveModel);

            // The view model listens to its own change notifications so that edits to the match
            // settings re-evaluate the commands.
            PropertyChanged += EhrElementViewModel_PropertyChanged;
        }

        private void EhrElementViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two properties trigger UpdateCommands here, and through it they also set
            // IsDirty to true.
            if (e.PropertyName == "Comparison" || e.PropertyName == "Criteria")
            {
                UpdateCommands();
            }
        }

        /// <summary>
        /// Holds the warnings that HandleModuleServiceFault records under the key
        /// "SaveEhrServiceFault" when a save fails.
        /// </summary>
        public ServiceFaultInfoHandler ServiceFaultInfoHandler { get; private set; }

        public DelegateCommand<EhrMappingModel> AddMappingCommand { get; private set; }

        public DelegateCommand<EhrMappingModel> DeleteMappingCommand { get; private set; }

        public DelegateCommand<EhrMappingModel> DeleteMappingNoConfirmCommand { get; private set; }

        public DelegateCommand<EhrMappingModel> ImportTranslationTableCommand { get; private set; }

        public DelegateCommand<EhrMappingModel> ExportTranslationTableCommand { get; private set; }

        public DelegateCommand<EhrMappingModel> DeleteTranslationTableCommand { get; private set; }

        public DelegateCommand SaveCommand { get; private set; }

        public IEventAggregator EventAggregator
        {
            get
            {
                return eventAggregator;
            }

            set
            {
                eventAggregator = value;
            }
        }

        /// <summary>
        /// Cleared to null after a successful save.
        /// </summary>
        public EhrElementViewModel OriginalValue { get; set; }
        
        /// <summary>
        /// A required element is valid only when at least one mapping has a MessageField, and a
        /// null EhrMappings counts as invalid. A non-required element is always valid. For example,
        /// a required element whose mappings are one blank row plus one row with a field is valid,
        /// while the blank row alone is not.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (Required)
                {
                    if (Required && EhrMappings != null)
                    {
                        return EhrMappings.Count(m => m.MessageField != null) > 0;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// CanExecuteAddMapping reads this, and AddMapping copies it onto the target mapping.
        /// </summary>
        public MessageFieldModel SelectedMessageField { get; set; }

        public EhrMappingModel SelectedMappingModel
        {
            get
            {
                return selectedMappingModel;
            }

            set
            {
                // Compares through the getter and raises a change notification only when the
                // reference actually changes.
                if (SelectedMappingModel != value)
                {
                    selectedMappingModel = value;
                    OnPropertyChanged(() => SelectedMappingModel);
                }
            }
        }

        /// <summary>
        /// Every predicate below computes its result, stores it in a flag on the mapping when one
        /// is given, and returns it. Deleting requires CanEdit to be false and a MessageField, so
        /// the blank trailing row cannot be deleted.
        /// </summary>
        private bool CanExecuteDeleteMapping(EhrMappingModel ehrMappingModel)
        {
            var retVal = ehrMappingModel != null && !ehrMappingModel.CanEdit && ehrMappingModel.MessageField != null;
            if (ehrMappingModel != null)
            {
                ehrMappingModel.CanDeleteMapping = retVal;
            }
            return retVal;
        }

        private bool CanExecuteAddMapping(EhrMappingModel ehrMappingModel)
        {
            // Adding needs CanEdit false on the row and a message field chosen in
            // SelectedMessageField.
            var retVal = ehrMappingModel != null && !ehrMappingModel.CanEdit && (SelectedMessageField != null);
            if (ehrMappingModel != null)
            {
                ehrMappingModel.CanAddMapping = retVal;
            }
            return retVal;
        }

        private bool CanDeleteTranslationTable(EhrMappingModel ehrMappingModel)
        {
            // Deletion is offered only for a table that has a FileName, which is what an import
            // produces.
            var retVal = ehrMappingModel != null && (!ehrMappingModel.CanEdit && ehrMappingModel.EhrTranslationTable != null && ehrMappingModel.EhrTranslationTable.FileName != null);
            if (ehrMappingModel != null)
            {
                ehrMappingModel.CanDelete = retVal;
            }
            return retVal;
        }

        private bool CanExportTranslationTable(EhrMappingModel ehrMappingModel)
        {
            // Unlike the other predicates, export ignores CanEdit, so an existing table can be
            // exported at any time.
            var retVal = ehrMappingModel != null && (ehrMappingModel.EhrTranslationTable != null && ehrMappingModel.EhrTranslationTable.FileName != null);
            if (ehrMappingModel != null)
            {
                ehrMappingModel.CanExport = retVal;
            }
            return retVal;
        }

        private bool CanImportTranslationTable(EhrMappingModel ehrMappingModel)
        {
            // Import is the opposite of delete and export: it needs a mapped field and no table
            // with a FileName. A row can therefore hold at most one imported table at a time.
            var retVal = (ehrMappingModel != null) && !ehrMappingModel.CanEdit && (ehrMappingModel.MessageField != null) && (ehrMappingModel.EhrTranslationTable == null || ehrMappingModel.EhrTranslationTable.FileName == null);
            if (ehrMappingModel != null)
            {
                ehrMappingModel.CanImport = retVal;
            }
            return retVal;
        }

        private bool CanSaveModel()
        {
            // CanSave is stored as a side effect so bindings can read the same answer the command
            // used. IsDirty must already be true for saving to be enabled.
            CanSave = !CanEdit && IsDirty && IsValid;
            return CanSave;
        }

        private void Save()
        {
            // Busy is set here, and the continuation clears it on both the faulted and the
            // successful path.
            eventAggregator.GetEvent<EhrMappingBusyEvent>().Publish(true);

            // A comparison of None is replaced with Equals before the element is sent.
            if (Comparison == EhrComparison.None)
            {
                Comparison = EhrComparison.Equals;
            }

            // Removes the unsaved placeholder rows (Id 0 with no field) so they are not sent to
            // the service.
            this.EhrMappings.RemoveWhere(m => (m.Id == 0 && m.MessageField == null));
            // The fault callback returns true when HandleModuleServiceFault recognised the fault.
            // Otherwise it returns true only for an invalid integration state fault.
            EhrManagementFacade.Instance.SaveEhrElement(this, exception => !HandleModuleServiceFault("SaveEhrServiceFault", exception) ? this.HandleInvalidIntegrationStateFault(exception) : true)
            .ContinueWith(
                task =>
                {
                    if (task.IsFaulted)
                    {
                        // task.Exception is an AggregateException, so the service's own exception
                        // is taken from InnerException. Only exceptions not recognised as known
                        // get the generic error dialog.
                        var result = AlarmManagementFacade.Instance.CheckForKnownExceptions(task.Exception.InnerException);
                        if (!result.IsKnown)
                        {
                            CommonDialogHelpers.ShowInformationDialog(resourceManager, "EhrMapping.Save.Error.Title", "EhrMapping.Save.Error.Statement", ModalDialogIconType.Error);
                        }
                    }
                    else
                    {
                        // On success the element is refreshed from the returned data, the dirty
                        // flags on the element and on every mapping are cleared, and CanEdit is
                        // set to true.
                        EhrElementConverter.Populate(this, task.Result);
                        CanEdit = true;
                        OriginalValue = null;
                        IsDirty = false;
                        if (this.EhrMappings != null)
                        {
                            this.EhrMappings.ForEach(m => m.IsDirty = false);
                        }
                        eventAggregator.GetEvent<EhrMappingChangeEvent>().Publish(null);
                        CommonDialogHelpers.ShowInformationDialog(resourceManager, "EhrMapping.Save.Completed.Title", "EhrMapping.Save.Completed.Statement", ModalDialogIconType.Information);
                    }

                    eventAggregator.GetEvent<EhrMappingBusyEvent>().Publish(false);
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void ImportTranslationTable(EhrMappingModel ehrMappingModel)
        {
            if (openFileDialog.ShowDialog() == true)
            {
                // The lock is checked after the file dialog closes, so a lock that engages while
                // the dialog is open still aborts the import.
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                var linesAndColumns = new List<string[]>();
                var filePath = openFileDialog.FileName;
                var fileName = Path.GetFileName(filePath);
                try
                {
                    using (var reader = new StreamReader(filePath))
                    {
                        // Files over the limit are rejected before any line is read. The return
                        // inside the using block still disposes the reader.
                        if (reader.BaseStream.Length > MaxImportFileSize)
                        {
                            CommonDialogHelpers.ShowInformationDialog(resourceManager, "Translation.Import.File.Error.Title", "Translation.Import.File.Size.Statement", ModalDialogIconType.Error);
                            return;
                        }

                        while (reader.Peek() >= 0)
                        {
                            var line = reader.ReadLine();
                            if (line != null)
                            {
                                line = line.Replace("\0", string.Empty); // to remove the null character ignored with excel files
                                // Lines that become empty after the null characters are removed
                                // are skipped, so the row count can be lower than the file's line
                                // count. For example, "A\tB" becomes ["A","B"] and "A\t" becomes
                                // ["A",""].
                                if (line != string.Empty)
                                {
                                    var splitLine = line.Split(Delimiter);
                                    linesAndColumns.Add(splitLine);
                                }
                            }
                        }
                    }

                    // The converter receives the current table, the bare file name and the split
                    // rows, and its result replaces the mapping's table.
                    ehrMappingModel.EhrTranslationTable = EhrTranslationTableConverter.Convert(ehrMappingModel.EhrTranslationTable, fileName, linesAndColumns);

                    // CanDelete is set directly so the flag is correct immediately. UpdateCommands
                    // then re-queries the commands and marks the element dirty.
                    ehrMappingModel.CanDelete = true;
                    UpdateCommands();
                }
                catch
                {
                    // Any exception from reading or converting ends up here and shows the
                    // formatting error, without changing the mapping's table.
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "Translation.Import.File.Error.Title", "Translation.Import.File.Formatting.Error.Statement", ModalDialogIconType.Error);
                }
            }
        }

        private void DeleteTranslationTable(EhrMappingModel ehrMappingModel)
        {
            // The message reads EhrTranslationTable.FileName, so the table must be non-null.
            // CanDeleteTranslationTable ensures this when the command is invoked.
            CommonDialogHelpers.ShowConfirmationDialog(
                "Alert",
                $"Are you sure you want to delete translation {ehrMappingModel.EhrTranslationTable.FileName}?",
                string.Empty,
                success =>
                {
                    // Only an explicit true deletes. UpdateCommands runs even when the dialog is
                    // cancelled, which still sets IsDirty.
                    if (success.HasValue && success is true)
                    {
                        DoDeleteTranslationTable(ehrMappingModel);
                    }

                    UpdateCommands();
                });
        }

        /// <summary>
        /// Clears the table and then removes the row. Unlike DeleteMapping, it neither refreshes
        /// the commands nor publishes a change event.
        /// </summary>
        private void DeleteMappingNoConfirm(EhrMappingModel ehrMappingModel)
        {
            if (ehrMappingModel.EhrTranslationTable != null)
            {
                DoDeleteTranslationTable(ehrMappingModel);
            }

            this.EhrMappings.Remove(ehrMappingModel);
        }

        private void DeleteMapping(EhrMappingModel ehrMappingModel)
        {
            var translationTableMessage = "Are you sure you want to delete this map";
            // The wording mentions the translation table only when the row has one, because
            // deleting the row also clears its table.
            if (ehrMappingModel.EhrTranslationTable != null)
            {
                translationTableMessage = "Are you sure you want to delete this map and its associated translation table";
            }

            CommonDialogHelpers.ShowConfirmationDialog(
                "Delete Mapping Confirmation",
                string.Empty,
                translationTableMessage,
                "Delete",
                "Cancel",
                success =>
                {
                    if (success.HasValue && success is true)
                    {
                        DeleteMappingNoConfirm(ehrMappingModel);
                        // After the removal, a blank row is re-added if none remains, so the list
                        // always offers an empty row for a new mapping.
                        AddBlankMappingIfNeeded(ehrMappingModel);

                        eventAggregator.GetEvent<EhrMappingChangeEvent>().Publish(null);
                        UpdateCommands();
                    }
                });
        }

        private void AddMapping(EhrMappingModel ehrMappingModel)
        {
            // Filling a row consumes the blank placeholder, so the next step appends a fresh blank
            // row when none is left.
            ehrMappingModel.MessageField = SelectedMessageField;
            AddBlankMappingIfNeeded(ehrMappingModel);
            UpdateCommands();

            eventAggregator.GetEvent<EhrMappingChangeEvent>().Publish(null);
        }
        
        private void AddBlankMappingIfNeeded(EhrMappingModel ehrMappingModel)
        {
            // A row counts as blank when its Id is 0 and it has no MessageField. At most one row
            // is appended per call, and it takes its EhrElement from the row passed in.
            if (!this.EhrMappings.Any(m => m.Id == 0 && m.MessageField == null))
            {
                var newMapping = new EhrMappingModel { EhrElement = ehrMappingModel.EhrElement, CanEdit = false };
                this.EhrMappings.Add(newMapping);
            }
        }

        private void DoDeleteTranslationTable(EhrMappingModel ehrMappingModel)
        {
            // Clearing the table also makes FileName unreachable, which re-enables import and
            // disables export and delete for this row.
            ehrMappingModel.EhrTranslationTable = null;
        }

        private void UpdateCommands()
        {
            // IsDirty is set before the re-queries so that CanSaveModel sees the element as
            // changed.
            IsDirty = true;
            SaveCommand.RaiseCanExecuteChanged();
            ImportTranslationTableCommand.RaiseCanExecuteChanged();
            ExportTranslationTableCommand.RaiseCanExecuteChanged();
            DeleteTranslationTableCommand.RaiseCanExecuteChanged();
            DeleteMappingCommand.RaiseCanExecuteChanged();
            AddMappingCommand.RaiseCanExecuteChanged();
        }

        private void ExportTranslationFile(EhrMappingModel ehrMappingModel)
        {
            // A cancelled or closed dialog exits before the lock check, so nothing is written.
            if (saveFileDialog.ShowDialog() != true)
            {
                return;
            }

            if (AutoLockControl.IsLocked)
            {
                AutoLockControl.ShowOperationAbortedMessageBox();
                return;
            }

            try
            {
                using (var stream = saveFileDialog.OpenFile())
                {
                    // The table is serialized with the same tab delimiter used on import, and the
                    // whole text is written in one call.
                    var bytes = GetBytes(EhrTranslationTableConverter.Convert(ehrMappingModel.EhrTranslationTable, Delimiter));
                    stream.Write(bytes, 0, bytes.Length);
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, "Translation.Export.File.Completed.Title", "Translation.Export.File.Completed.Statement", ModalDialogIconType.Information);
                }
            }
            catch (Exception)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Translation.Export.Error.Title", "Translation.Export.Error.Statement", ModalDialogIconType.Error);
            }
        }

        private byte[] GetBytes(string str)
        {
            // Copies the raw UTF-16 memory of the string: two bytes per char, in machine byte
            // order, with no byte-order mark. For example, "AB" gives four bytes on a
            // little-endian machine: 41 00 42 00.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private bool HandleInvalidIntegrationStateFault(Exception exception)
        {
            // Only reports the fault type. It records no warning and shows no dialog.
            return exception is FaultException<InvalidIntegrationStateServiceFault>;
        }

        /// <summary>
        /// For communication and operation faults, this records a warning under the key, queues an
        /// error dialog on the dispatcher and returns true. Any other exception returns false and
        /// is left to the caller.
        /// </summary>
        private bool HandleModuleServiceFault(string key, Exception exception)
        {
            var statement = string.Empty;
            if (exception is FaultException<ModuleCommunicationServiceFault>)
            {
                statement = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleCommunicationServiceFault");
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Warning, statement));

                // The endpoint from the fault detail is appended to both the dialog title and the
                // statement.
                var url = ((FaultException<ModuleCommunicationServiceFault>)exception).Detail.Uri;
                var errorStatement = resourceManager.GetStringSafe("IntegrationEngine.Communication.Error.Statement");
                var errorTitle = resourceManager.GetStringSafe("IntegrationEngine.Communication.Error.Title");
                // The dialog is queued on the dispatcher rather than shown directly from the fault
                // callback.
                Dispatcher.BeginInvoke(() =>
                {
                    CommonDialogHelpers.ShowInformationDialog(() => $"{errorStatement} On {url}", () => $"{errorTitle} on {url}.", ModalDialogIconType.Error);
                });
                return true;
            }

            var operationServiceFault = exception as FaultException<ModuleOperationServiceFault>;
            if (operationServiceFault != null)
            {
                // The operation status selects one of three specific resource strings. Any other
                // code falls back to the generic string.
                switch (operationServiceFault.Detail.OperationStatus)
                {
                    case 101:
                        statement = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_OtherConnected");
                        break;
                    case 103:
                        statement = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_InternalError");
                        break;
                    case 108:
                        statement = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_CapacityLimitReached");
                        break;
                    default:
                        statement = resourceManager.GetStringSafe("IntegrationsViewModel_ModuleOperationServiceFault_Generic");
                        break;
                }

                // The status code is passed as a format argument, so a statement containing a
                // placeholder shows the numeric code.
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.Warning, string.Format(CultureInfo.CurrentUICulture, statement, operationServiceFault.Detail.OperationStatus)));
                Dispatcher.BeginInvoke(() => CommonDialogHelpers.ShowInformationDialog(resourceManager, string.Format(CultureInfo.CurrentUICulture, statement, operationServiceFault.Detail.OperationStatus), "IntegrationEngine.Communication.Error.Title", ModalDialogIconType.Error));
                return true;
            }

            return false;
        }
    }
}
