/*
 * Backs the integrations screen: it checks for newer template revisions, refreshes driver
 * settings, reacts to relational-map and template notifications, triggers validation, sorts
 * organization trees, imports and exports integration templates, loads licensed integration kinds
 * and templates, and formats the location mapping counter. Most work goes through asynchronous
 * AlarmManagementFacade calls whose continuations run on the captured UI synchronization context,
 * so they can touch bound properties directly. Several continuations compare a snapshotted
 * integration id with the current selection and drop results that arrive after the selection
 * changed. GetLicensedIntegrationKinds wires the kind view's CurrentChanged to UpdateTemplateList;
 * a successful import and template notifications also refresh that list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common.Extensions;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Microsoft.Win32;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
    public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
    {
        /// <summary>
        /// Shows the update button only for an IntegratedNurseCall integration when some licensed
        /// template of the same kind has a revision that NaturalSortComparer ranks above the
        /// current one. If the facade call faults, the button keeps its previous value.
        /// </summary>
        private void CheckIntegrationTemplateRevision()
        {
            if (SelectedIntegration == null || !SelectedIntegration.Template.IntegrationKind.Equals(IntegrationKindModel.IntegratedNurseCall))
            {
                DisplayCustomConnectUpdateButton = false;
                return;
            }

            // Snapshot the integration and template ids before the asynchronous call. The
            // continuation compares them with the current selection, so a reply meant for a
            // previously selected integration cannot show the button.
            int selectedIntegrationId = SelectedIntegration.Id;
            Guid selectedIntegrationTemplateId = SelectedIntegration.Template.Id;
            AlarmManagementFacade.Instance.GetLicensedTemplatesByIntegrationKind(SelectedIntegration.Template.IntegrationKind)
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        // Revisions are ranked with NaturalSortComparer rather than an ordinal
                        // string compare. The button appears only if the selection still matches
                        // both snapshotted ids.
                        if (task.Result.Any(template => new NaturalSortComparer().Compare(template.TemplateRevision, SelectedIntegration.Template.TemplateRevision) > 0) &&
                            SelectedIntegration.Id == selectedIntegrationId &&
                            SelectedIntegration.Template.Id == selectedIntegrationTemplateId)
                        {
                            DisplayCustomConnectUpdateButton = true;
                        }
                        else
                        {
                            DisplayCustomConnectUpdateButton = false;
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Fetches the integration again and replaces the driver on the selection. It then hooks
        /// every setting's PropertyChanged so edits re-evaluate the driver settings commands.
        /// Reading selectedIntegration.Id requires a selection to exist when this is called.
        /// </summary>
        private void RefreshSelectedIntegrationDriverSettings()
        {
            IsBusy = true;

            // The result is written only while the integration requested here is still
            // selected when the call returns.
            int requestedIntegrationId = selectedIntegration.Id;
            AlarmManagementFacade.Instance.GetIntegration(requestedIntegrationId).ContinueWith(task =>
            {
                // The busy flag is cleared whether the call faulted, succeeded, or returned for an
                // integration that is no longer selected.
                IsBusy = false;

                if (!task.IsFaulted && SelectedIntegration != null && SelectedIntegration.Id == requestedIntegrationId)
                {
                    SelectedIntegration.Driver = task.Result.Driver;

                    SelectedIntegration.Driver.Settings.ForEach(s =>
                    {
                        s.PropertyChanged += (sender, args) =>
                        {
                            UpdateDriverSettingsCommands();
                        };
                    });
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Relational map additions matter only while an integrated nurse call integration is
        /// selected. If no map owner is loaded, an empty one is created. The version is updated
        /// only when the notification names the loaded owner, and the department map list is
        /// refreshed in every case that passes the first check.
        /// </summary>
        private void OnRelationalMapsAdded(NotificationData data)
        {
            if (selectedIntegration == null || !IntegrationKindDataContractConverter.IsIntegratedNurseCall(selectedIntegration.Kind))
            {
                return;
            }

            RelationalMapNotification notification = RelationalMapNotification.Parse(data);

            if (mapOwner == null)
            {
                mapOwner = new MapOwnerDataContract();
            }

            if (mapOwner.Id == notification.MapOwnerId)
            {
                mapOwner.MapVersion = notification.MapVersion;
            }

            RefreshListOfDeptMaps(mapOwner);
        }

        /// <summary>
        /// Applies a deletion notification for the selected integrated nurse call integration.
        /// Removal is keyed on the loaded owner's id, not the notification's owner. So every
        /// department map of the loaded owner is dropped, even when only the version check below
        /// fails.
        /// </summary>
        private void OnRelationalMapsDeleted(NotificationData data)
        {
            if (selectedIntegration == null || !IntegrationKindDataContractConverter.IsIntegratedNurseCall(selectedIntegration.Kind))
            {
                return;
            }

            RelationalMapNotification notification = RelationalMapNotification.Parse(data);

            // With no map owner loaded there are no owner maps to update or remove.
            if (mapOwner == null)
            {
                return;
            }

            if (notification.MapOwnerId == mapOwner.Id)
            {
                mapOwner.MapVersion = notification.MapVersion;
            }

            listOfDepartmentMaps.RemoveAll(x => x.Owner.Id == mapOwner.Id);
        }

        /// <summary>
        /// Ignores requests for any site other than the selected one. If the Integrations view is
        /// on screen, validation runs now. Otherwise needsValidation is set so the work is recorded
        /// for later instead of running against a hidden view.
        /// </summary>
        private void InitiateValidation(int siteId)
        {
            if (selectedSite == null || selectedSite.Id != siteId)
            {
                return;
            }

            if (IsActive())
            {
                ValidateIntegration();
            }
            else
            {
                needsValidation = true;
            }
        }

        /// <summary>
        /// Both levels must be active: the SystemSetupShell in ContentRegion and the Integrations
        /// view inside SystemSetupContentRegion.
        /// </summary>
        private bool IsActive()
        {
            return regionManager.GetIsViewActive("SystemSetupShell", "ContentRegion")
                   && regionManager.GetIsViewActive("Integrations", "SystemSetupContentRegion");
        }

        /// <summary>
        /// Sends the update only for an integration already present in integrationCollection. The
        /// continuation is empty, so neither the result nor a fault is handled here.
        /// </summary>
        private void UpdateIntegration(IntegrationModel newIntegration)
        {
            if (newIntegration != null && integrationCollection.FirstOrDefault(x => x.Id == newIntegration.Id) != null)
            {
                AlarmManagementFacade.Instance.UpdateIntegration(newIntegration, null).ContinueWith(task =>
                {
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        ///     Sorts the organization collection by name in ascending natural order.
        /// </summary>
        /// <param name="branchRoot">
        ///     The branch root.
        /// </param>
        private void SortOrganizationTreeBranch(OrganizationGuiModel branchRoot)
        {
            // A null branchRoot means the top-level Organizations collection. Only one level is
            // reordered; child collections keep their order. The items are copied to a list before
            // Clear because the sort reads from that copy.
            List<OrganizationGuiModel> orgs;

            if (branchRoot == null)
            {
                orgs = Organizations.ToList();
                Organizations.Clear();
                Organizations.AddRange(orgs.OrderBy(org => org.Name, new NaturalSortComparer()));
            }
            else
            {
                orgs = branchRoot.Organizations.ToList();
                branchRoot.Organizations.Clear();
                branchRoot.Organizations.AddRange(orgs.OrderBy(org => org.Name, new NaturalSortComparer()));
            }
        }

        /// <summary>
        /// Replaces integrationOrganizationCollection with orgs sorted by name while keeping the
        /// tree's expansion state. Expanded ids are gathered across the whole hierarchy before the
        /// collection is cleared, and restored by id afterwards.
        /// </summary>
        private void SortIntegrationOrganizations(IEnumerable<OrganizationGuiModel> orgs)
        {
            // get list of expanded orgs.
            List<int> expanded = integrationOrganizationCollection.SelectMany(item => item.FlattenHierarchy(model => model.Organizations))
                .Where(item => item.IsExpanded).Select(item => item.Id).ToList();

            // reorder the list
            List<OrganizationGuiModel> orderedOrgs = orgs.OrderBy(org => org.Name, new NaturalSortComparer()).ToList();
            integrationOrganizationCollection.Clear();
            integrationOrganizationCollection.AddRange(orderedOrgs);
            // Raises IntegrationUnits so bindings on it re-read the reordered collection.
            OnPropertyChanged(() => IntegrationUnits);

            // true if new integration name.
            if (!expanded.Any())
            {
                // Dashboard also has root sites build without an org so set to expanded
                integrationOrganizationCollection.Where(org => ((org.Kind == OrganizationKindModel.Site) &&
                                                                ((org.Parent == null) || (org.Parent?.Id == 0)))).ForEach(org => org.IsExpanded = true);
            }
            else
            {
                // Every node in the flattened tree is set explicitly. A node is expanded exactly
                // when its id was expanded before, so new nodes start collapsed.
                integrationOrganizationCollection.SelectMany(item => item.FlattenHierarchy(model => model.Organizations)).ForEach(org => org.IsExpanded = expanded.Contains(org.Id));
            }
        }

        /// <summary>
        ///     Export selected integration driver template
        /// </summary>
        private void ExportIntegration()
        {
            // Opens a modal window that receives this view model; the call blocks until the window
            // closes.
            ExportTemplateWindow exportTemplateWindow = new ExportTemplateWindow(this);
            exportTemplateWindow.ShowDialog();
        }

        /// <summary>
        /// Export is available only while an integration is selected.
        /// </summary>
        private bool CanExportIntegration()
        {
            return selectedIntegration != null;
        }

        /// <summary>
        /// Import integration driver template
        /// </summary>
        private void ImportIntegration()
        {
            // Import runs in this order: pick one file, check the auto-lock, reject oversized
            // files, parse the XML, send it to the facade, then report the outcome. Any failure
            // before the facade call shows a dialog and returns without setting the busy flag.
            OpenFileDialog importFileDialog = new OpenFileDialog { Multiselect = false };

            // Set filter for file extension and default file extension
            importFileDialog.Filter = @"XML Files (*.xml)|*.xml|All Files|*.*";
            importFileDialog.FilterIndex = 0;
            importFileDialog.DefaultExt = "xml";

            // If user clicked import, import selected Integration
            if (importFileDialog.ShowDialog() == true)
            {
                // Abort if AutoLockControl is Locked
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                // The size is read from the file system before anything is opened. A file larger
                // than MaxImportFileSize is rejected without being read.
                FileInfo file = new FileInfo(importFileDialog.FileName);
                if (file.Length > MaxImportFileSize)
                {
                    CommonDialogHelpers.ShowInformationDialog(resourceManager,
                        "Integration.Import.File.Error.Title",
                        "Integration.Import.File.Size.Statement",
                        ModalDialogIconType.Error);

                    return;
                }

                // Open the selected XML file
                using (FileStream fileToImport = File.OpenRead(importFileDialog.FileName))
                {
                    XElement importedFileAsXml;

                    // Load the selected XML file
                    try
                    {
                        // With DTD processing prohibited, a document containing a DOCTYPE throws
                        // XmlException. It is reported below the same way as malformed XML, and
                        // with no resolver nothing external is fetched.
                        XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                        using (XmlReader reader = XmlReader.Create(fileToImport, readerSettings))
                        {
                            importedFileAsXml = XElement.Load(reader);
                        }
                    }
                    catch (XmlException)
                    {
                        CommonDialogHelpers.ShowInformationDialog(resourceManager,
                            "Integration.Import.File.Error.Title",
                            "Integration.Import.File.Formatting.Error.Statement",
                            ModalDialogIconType.Error);

                        return;
                    }

                    // The XML is fully loaded into importedFileAsXml, so the file stream can be
                    // disposed when the using block ends, before the asynchronous import
                    // completes. IsBusy is set only after parsing succeeded and is cleared at the
                    // end of the continuation on both paths.
                    IsBusy = true;

                    // Try to import the file
                    AlarmManagementFacade.Instance.ImportIntegrationTemplate(importedFileAsXml).ContinueWith(task =>
                    {
                        if (task.IsFaulted)
                        {
                            // Exceptions the facade classifies as known get no dialog from this
                            // method. Only unknown ones are mapped here by fault contract type: an
                            // invalid signature, an invalid template (reported with the revision
                            // message), or a generic import error.
                            FacadeExceptionInformation faultResult = AlarmManagementFacade.Instance.CheckForKnownExceptions(task.Exception.InnerException);

                            if (!faultResult.IsKnown)
                            {
                                if (task.Exception.InnerException as FaultException<InvalidSignatureServiceFault> != null)
                                {
                                    CommonDialogHelpers.ShowInformationDialog(resourceManager,
                                        "Integration.Import.File.Error.Title",
                                        "Integration.Import.File.Signature.Error.Statement",
                                        ModalDialogIconType.Error);
                                }
                                else if (task.Exception.InnerException as FaultException<InvalidIntegrationTemplateServiceFault> != null)
                                {
                                    CommonDialogHelpers.ShowInformationDialog(resourceManager,
                                        "Integration.Import.File.Error.Title",
                                        "Integration.Import.File.Revision.Error.Statement",
                                        ModalDialogIconType.Error);
                                }
                                else
                                {
                                    CommonDialogHelpers.ShowInformationDialog(resourceManager,
                                        "Integration.Import.File.Error.Title",
                                        "Integration.Import.Error.Statement",
                                        ModalDialogIconType.Error);
                                }
                            }
                        }
                        else
                        {
                            // Give positive feedback that the template was imported successfully
                            CommonDialogHelpers.ShowInformationDialog(resourceManager,
                                "Integration.Import.File.Completed.Title",
                                "Integration.Import.File.Completed.Statement",
                                ModalDialogIconType.About);
                            // Reloads the template list for the currently chosen kind so the
                            // imported template can appear.
                            UpdateTemplateList();
                        }

                        IsBusy = false;
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
        }

        /// <summary>
        /// Reloads the template list. The revision check runs again only when the notified template
        /// is the one used by the selected integration.
        /// </summary>
        private void OnTemplateImported(NotificationData data)
        {
            UpdateTemplateList();

            TemplateNotification notification = TemplateNotification.Parse(data);

            if (SelectedIntegration != null && SelectedIntegration.Template.Id == notification.TemplateId)
            {
                CheckIntegrationTemplateRevision();
            }
        }

        /// <summary>
        /// Gets the available integrations.
        /// </summary>
        private void GetLicensedIntegrationKinds()
        {
            // Loads licensed kinds, converts them to models and adds None if it is missing, so
            // None appears exactly once. The list is sorted with None first and the rest by the
            // ordinal order of their converter display strings. For kinds shown as "B", None and
            // "A", the result is None, "A", "B".
            AlarmManagementFacade.Instance.GetLicensedIntegrationKindsExtended().ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    List<IntegrationKindModel> models =
                        task.Result.Select(x => IntegrationKindDataContractToModelConverter.ConvertToModel(x)).ToList();

                    if (models.All(x => x != IntegrationKindModel.None))
                    {
                        models.Add(IntegrationKindModel.None);
                    }

                    IntegrationKindConverter converter = new IntegrationKindConverter();
                    // Must assign null first so the collection view updates
                    integrationKinds.Source = null;
                    integrationKinds.Source = models.OrderBy(kind => kind, Comparison.With<IntegrationKindModel>((x, y) =>
                    {
                        if (x == y)
                        {
                            return 0;
                        }

                        if (x == IntegrationKindModel.None)
                        {
                            return -1;
                        }

                        if (y == IntegrationKindModel.None)
                        {
                            return 1;
                        }

                        string xString = (string)converter.Convert(x, null, null, null);
                        string yString = (string)converter.Convert(y, null, null, null);

                        return string.CompareOrdinal(xString, yString);
                    }));

                    // A null BaseKind counts as the enum's default value. Import/export is shown
                    // only if some kind's base kind is IntegratedNurseCall, and only then is the
                    // designer license queried.
                    CustomConnectImportExportVisible = task.Result.Any(x => x.BaseKind.GetValueOrDefault() == IntegrationKindDataContract.IntegratedNurseCall);

                    if (CustomConnectImportExportVisible)
                    {
                        LicensedForCustomConnectDesigner();
                    }

                    // Update the template collection when the integration changes
                    integrationKinds.View.CurrentChanged += (sender, args) =>
                    {
                        UpdateTemplateList();
                    };

                    // The CanIntegrate change is queued on the dispatcher rather than raised
                    // inline, so it is handled after the current continuation finishes.
                    Dispatcher.BeginInvoke(() => OnPropertyChanged(() => CanIntegrate));
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Updates the template list based on the active integration.
        /// </summary>
        private void UpdateTemplateList()
        {
            // Templates, the integration name and the license validation fault are reset before
            // anything else, even when None is selected. With None, or if the fetch faults, the
            // template list stays empty.
            IntegrationKindModel selectedIntegrationKind = (IntegrationKindModel)integrationKinds.View.CurrentItem;
            templateCollection.Clear();
            Integration.Name = string.Empty;
            ServiceFaultInfoHandler.RemoveFault(AddIntegrationLicenseValidationFault);

            if (selectedIntegrationKind == IntegrationKindModel.None)
            {
                return;
            }

            AlarmManagementFacade.Instance.GetLicensedTemplatesByIntegrationKind(selectedIntegrationKind).ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    templateCollection.AddRange(task.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void LicensedForCustomConnectDesigner()
        {
            // On a fault, LicensedCustomConnectDesigner keeps its previous value.
            AlarmManagementFacade.Instance.LicensedForCustomConnectDesigner().ContinueWith(task =>
            {
                if (!task.IsFaulted)
                {
                    LicensedCustomConnectDesigner = task.Result;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Update counter for Telligence
        /// </summary>
        /// <param name="updatedCounters">Pair of mapKind and number of mapped/unmapped locations.</param>
        private void UpdateLocationMappingCounter(List<NurseCallUnmappedItemsCounterModel> updatedCounters)
        {
            // Leaves LocationMappingCounter untouched when no department is set. Only Location
            // counters are summed: Location entries of 3/5 and 2/4 give "5/9" followed by the
            // localized text and the department name. Both numbers are formatted with the
            // invariant culture.
            if (Department == null)
            {
                return;
            }

            int mappedLocationsCount = updatedCounters.Where(x => x.MapKind == MapKind.Location).Sum(y => y.CountOfMappedItems);
            int allLocationsCount = updatedCounters.Where(x => x.MapKind == MapKind.Location).Sum(y => y.CountOfAllItems);
            LocationMappingCounter = string.Format("{0}/{1} {2} {3}", mappedLocationsCount.ToString(CultureInfo.InvariantCulture), allLocationsCount.ToString(CultureInfo.InvariantCulture), resourceManager.GetStringSafe("Integrations.Locations.Mapping.Counter.Text"), Department.Name);
        }
    }
}
