/*
 * A view model for a dialog that exports the selected integration's template. On construction it
 * reads the parent view model's license flag and selected integration to decide which options and
 * statements appear. An export, either in place or under a new name entered after the renaming
 * step, calls the facade. On the UI context it then merges extension XML from the integration item
 * plugins into the returned template and switches the dialog to its download state. Saving to a
 * file writes that stored template, so a successful export has to come first.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Interfaces;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.DataContracts;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public class ExportTemplateViewModel : BindableBase
    {
        /// <summary>
        /// Resource manager. The resx resource is used for localization
        /// </summary>
        private readonly ResourceManager _resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// These four flags pick which part of the dialog is visible. Three states are used: the
        /// initial one chosen by the license, the renaming state and the download state.
        /// </summary>
        private bool _displayExportOptions = false;
        private bool _displayDownloadButton = false;
        private bool _displayRenamingOptions = false;
        private bool _displayExportAsOptions = false;

        /// <summary>
        /// Reference of the integrations view model
        /// </summary>
        private IntegrationsViewModel _parentViewModel;
        /// <summary>
        /// The two statement texts are set from localized resources, or to null when the dialog
        /// moves to renaming or download; the top one is also set to an empty string for baseline
        /// or non critical alarm integrations.
        /// </summary>
        private string _dialogStatement;
        private string _dialogStatementTop;
        private string _integrationName;
        /// <summary>
        /// Holds the result of the last successful export. Its Content XML is amended with plugin
        /// extension data and later written out by SaveExportedFile.
        /// </summary>
        private ExportedIntegrationTemplateDataContract _exportedIntegrationTemplateDataContract;

        private bool _isBusy;
        private bool  _downloadIsEnabled;
        private bool _saveIsEnabled;

        /// <summary>
        /// The parent must already have a selected integration, because
        /// DisplayButtonsBasedOnLicense reads it before the constructor returns.
        /// </summary>
        public ExportTemplateViewModel(IntegrationsViewModel parent)
        {
            _parentViewModel = parent;

            DownloadTemplateCommand = new DelegateCommand(SaveExportedFile);
            ExportTemplateCommand = new DelegateCommand(ExportTemplate);
            ExportAsNewTemplateCommand = new DelegateCommand(ExportAsNewTemplate);
            SaveTemplateNameCommand = new DelegateCommand(SaveTemplateName);

            DisplayButtonsBasedOnLicense();
        }

       

        /// <summary>
        /// Command to save the new name of the Integration Template
        /// </summary>
        public DelegateCommand SaveTemplateNameCommand { get; private set; }

        /// <summary>
        /// Command to download the Integration Template
        /// </summary>
        public DelegateCommand DownloadTemplateCommand { get; private set; }

        /// <summary>
        /// Command to export the Integration Template
        /// </summary>
        public DelegateCommand ExportTemplateCommand { get; private set; }

        /// <summary>
        /// Command to save the Integration Template as a new one
        /// </summary>
        public DelegateCommand ExportAsNewTemplateCommand { get; private set; }

        /// <summary>
        /// Event to trigger to show the info dialog
        /// </summary>
        public event EventHandler<EventArgs> DownloadTemplateSuccessful;

       

        /// <summary>
        /// Integration Name to set to new integration
        /// </summary>
        public string IntegrationName
        {
            get { return _integrationName; }
            set
            {
                _integrationName = value;
                OnPropertyChanged(() => IntegrationName);
                // Save availability is recomputed on every name change, so the Save command state
                // follows whatever the user types.
                SaveIsEnabled = !IntegrationName.IsNullOrEmpty();
            }
        }

        /// <summary>
        /// Set to true only after an export has finished and its extension data has been merged.
        /// </summary>
        public bool DownloadIsEnabled
        {
            get { return _downloadIsEnabled; }
            set
            {
                _downloadIsEnabled = value;
                OnPropertyChanged(() => DownloadIsEnabled);
               
            }
        }


        public bool SaveIsEnabled
        {
            get { return _saveIsEnabled; }
            set
            {
                _saveIsEnabled = value;
                OnPropertyChanged(() => SaveIsEnabled);
            }
        }



        public string DialogStatement
        {
            get { return _dialogStatement; }
            set
            {
                _dialogStatement = value;
                OnPropertyChanged(() => DialogStatement);
            }
        }

        public string DialogStatementTop
        {
            get { return _dialogStatementTop; }
            set
            {
                _dialogStatementTop = value;
                OnPropertyChanged(() => DialogStatementTop);
            }
        }

        public bool DisplayDownloadButton
        {
            get { return _displayDownloadButton; }
            set
            {
                _displayDownloadButton = value;
                OnPropertyChanged(() => DisplayDownloadButton);
            }
        }

        public bool DisplayExportOptions
        {
            get { return _displayExportOptions; }
            set
            {
                _displayExportOptions = value;
                OnPropertyChanged(() => DisplayExportOptions);
            }
        }

        public bool DisplayExportAsOptions
        {
            get { return _displayExportAsOptions; }
            set
            {
                _displayExportAsOptions = value;
                OnPropertyChanged(() => DisplayExportAsOptions);
            }
        }

        public bool DisplayRenamingOptions
        {
            get { return _displayRenamingOptions; }
            set
            {
                _displayRenamingOptions = value;
                OnPropertyChanged(() => DisplayRenamingOptions);
            }
        }

        /// <summary>
        /// Function to Download a new Integration as a new template (opens a save file windows)
        /// </summary>
        public void DownloadTemplate()
        {
            // Same action as DownloadTemplateCommand, for callers outside the command binding.
            SaveExportedFile();
        }

        /// <summary>
        /// Function to export (save on database) the Integration Template
        /// </summary>
        public void ExportTemplate()
        {
            // Exports over the existing template (exportAsNew false) with the default empty name.
            ExportIntegration(false);
        }

        /// <summary>
        /// Function to export the Integration Template as a new Integration Template
        /// </summary>
        public void ExportAsNewTemplate()
        {
            // Nothing is exported yet; this only shows the renaming panel, and the export runs
            // when SaveTemplateName is invoked with the entered name.
            DisplayExportOptions = false;
            DisplayExportAsOptions = false;
            DisplayRenamingOptions = true;
            DisplayDownloadButton = false;
            DialogStatement = _resourceManager.GetStringSafe("Integrations.Change.Integration.Name.Statement");
            DialogStatementTop = null;
        }

        /// <summary>
        /// Function to export (save on database) the new Integration Template
        /// </summary>
        public void SaveTemplateName()
        {
            // Uses the current IntegrationName, which is also reused as the default file name when
            // downloading.
            ExportIntegration(true , IntegrationName);
        }


        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPropertyChanged(() => IsBusy);
            }
        }
        /// <summary>
        /// Function to send the export command to the data service (export butt not download it as a file)
        /// </summary>
        public void ExportIntegration(bool exportAsNew , string integrationName = "")
        {
                // Stays true until the continuation finishes; it is cleared at the end of the
                // continuation on both the faulted and the successful path.
                IsBusy = true;


                // The continuation is scheduled on the caller's synchronization context, so
                // property changes and dialogs happen on the UI thread. Awaits inside the async
                // lambda resume through that same captured context.
                AlarmManagementFacade.Instance.ExportIntegrationTemplate(_parentViewModel.SelectedIntegration.Id, exportAsNew, integrationName)
                    .ContinueWith(async task =>
                    {
                        if (task.IsFaulted)
                        {
                            // Only exceptions not recognised as known get the generic export error
                            // dialog here; known ones produce no dialog in this method.
                            var aex = AlarmManagementFacade.Instance.CheckForKnownExceptions(task.Exception.InnerException);
                            if (!aex.IsKnown)
                            {
                                CommonDialogHelpers.ShowInformationDialog(_resourceManager,
                                    "Integration.Export.Error.Title", "Integration.Export.Error.Statement", ModalDialogIconType.Error);
                            }
                        }
                        else
                        {
                            try
                            {
                                // For a cancelled task, IsFaulted is false but reading Result
                                // throws, so that case lands in the catch below and shows the
                                // error dialog.
                                _exportedIntegrationTemplateDataContract = task.Result;

                                // Gathers the DataContext of every ContentControl view in the
                                // IntegrationItemsRegion that implements the plugin interface.
                                // Views of other types, or with other data contexts, are skipped.
                                var integrationItemDataPlugins =
                                _parentViewModel.RegionManager.Regions["IntegrationItemsRegion"].Views.ToList()
                                    .Where(v => v is ContentControl).Select(v => ((ContentControl)v).DataContext)
                                    .ToList()
                                    .Where(d => d is IUniteAdminIntegrationItemDataPlugin)
                                    .Select(d => d as IUniteAdminIntegrationItemDataPlugin)
                                    .ToList();


                                // Element checks only direct children of Content, so a top level
                                // ExtensionData container is guaranteed before any plugin data is
                                // added to it.
                                if (_exportedIntegrationTemplateDataContract.Content.Element("ExtensionData") == null)
                                {
                                    _exportedIntegrationTemplateDataContract.Content.Add(new XElement("ExtensionData"));
                                }
                         
                                // Plugins are awaited one after another in region view order, so
                                // their sections are appended in that order.
                                foreach (var integrationItemDataPlugin in integrationItemDataPlugins)
                                {
                                    var extensionData =
                                        await integrationItemDataPlugin.ExportExtensionData(_parentViewModel.SelectedIntegration.Id);
                                    // XElement.IsEmpty is true when an element has no content, so
                                    // a returned element carrying only attributes is skipped too.
                                    if (extensionData != null && !extensionData.IsEmpty)
                                    {
                                        // Removes every element with the same name anywhere in
                                        // Content before appending, so each plugin's section
                                        // appears once. For example, an old Foo element inside
                                        // ExtensionData is replaced by the newly exported Foo.
                                        _exportedIntegrationTemplateDataContract.Content.Descendants(extensionData.Name).Remove();
                                        _exportedIntegrationTemplateDataContract.Content.Element("ExtensionData")
                                            .Add(extensionData);
                                    }
                                }
                                // Switches to the download state: only the download button and its
                                // statement remain shown.
                                DialogStatementTop = null;
                                DialogStatement = _resourceManager.GetStringSafe("Integrations.Download.Template.Statement");

                                DownloadIsEnabled = true;
                                DisplayDownloadButton = true;
                                DisplayRenamingOptions = false;
                                DisplayExportOptions = false;
                                DisplayExportAsOptions = false;


                            }
                            catch (Exception)
                            {
                                // Any failure while reading the result, querying plugins or
                                // editing the XML clears the busy state and shows the generic
                                // export error.
                                IsBusy = false;
                                CommonDialogHelpers.ShowInformationDialog(_resourceManager,
                                    "Integration.Export.Error.Title", "Integration.Export.Error.Statement", ModalDialogIconType.Error);
                            }
                        }
                        IsBusy = false;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
          
            
        }

        /// <summary>
        /// Function to download the Integration Template as XML
        /// </summary>
        private void SaveExportedFile()
        {
            // The file name defaults to the selected integration's name unless a new template name
            // has been entered.
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                FileName = string.IsNullOrEmpty(IntegrationName) ? _parentViewModel.SelectedIntegration.Name : IntegrationName,
                DefaultExt = "*.xml",
                Filter = "XML File (*.xml)|*.xml"
            };

            var showDialog = saveDialog.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true continues, and a cancelled
            // dialog does nothing.
            if (showDialog != null && showDialog.Value)
            {
                // The lock is checked after the user has chosen a file, and the operation aborts
                // before anything is written.
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                // OpenFile opens the chosen path for writing and replaces an existing file's
                // contents; the stream is disposed as soon as the XML is saved.
                using (var stream = saveDialog.OpenFile())
                {
                    _exportedIntegrationTemplateDataContract.Content.Save(stream);
                }

                // Subscribers run before the success dialog is shown.
                DownloadTemplateSuccessful?.Invoke(this, EventArgs.Empty);
                CommonDialogHelpers.ShowInformationDialog(_resourceManager, "Integrations.Template.Exported.Title" , "Integrations.Template.Exported.Statement",ModalDialogIconType.Success);
            }
        }

        /// <summary>
        /// Function that sets which buttons need to display based on the license of the connect designer
        /// </summary>
        private void DisplayButtonsBasedOnLicense()
        {
            // In the licensed branch, export as new is always offered. In-place export appears
            // only for a non baseline critical alarm integration, and a missing Template counts as
            // non baseline because Baseline != true is then true. For example, a baseline template
            // hides export and gets an empty top statement.
            if (_parentViewModel.LicensedCustomConnectDesigner)
            {
                DisplayExportOptions = _parentViewModel.SelectedIntegration.Template?.Baseline != true &&
                                       _parentViewModel.SelectedIntegration.Kind ==
                                       IntegrationKindModel.CriticalAlarmManagementSoftware;
                DisplayExportAsOptions = true;

                //If this is the base form the Critical Alarm soft, display no statement
                DialogStatementTop = _parentViewModel.SelectedIntegration.Template?.Baseline == true ||
                                     _parentViewModel.SelectedIntegration.Kind !=
                                     IntegrationKindModel.CriticalAlarmManagementSoftware
                    ? string.Empty
                    : _resourceManager.GetStringSafe("Integrations.Export.Statement");

                DialogStatement = _resourceManager.GetStringSafe("Integrations.ExportAs.Statement");
                // Returning here keeps the unlicensed rules below from overriding these flags.
                return;
            }

            // Without the license exactly one option shows. A critical alarm integration with no
            // template or no extended kind id gets in-place export; any other integration gets
            // export as new.
            if (_parentViewModel.SelectedIntegration.Kind == IntegrationKindModel.CriticalAlarmManagementSoftware &&
                _parentViewModel.SelectedIntegration.Template?.IntegrationKindExtendedId == null)
            {
                DisplayExportOptions = true;
                DisplayExportAsOptions = false;
            }
            else
            {
                DisplayExportOptions = false;
                DisplayExportAsOptions = true;
            }

            // The statement matches whichever option is visible. The top statement stays unset on
            // this path.
            DialogStatement = DisplayExportOptions
                ? _resourceManager.GetStringSafe("Integrations.Export.Statement")
                : _resourceManager.GetStringSafe("Integrations.ExportAs.Statement");
        }
    }
}
