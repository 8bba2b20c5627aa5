/*
 * Handles three module actions for the infrastructure view: importing a module key file, deleting
 * a module or Active Directory entry, and switching per-site module roles on and off. A module key
 * is read from a user-picked XML file and its structure is checked locally. It is then sent as a
 * command, and the selected module's capability is reloaded afterwards. Deleting asks for
 * confirmation, offers to delete without disconnecting when the module cannot be reached, and then
 * reloads the roles for the site. Role changes update the module's local role list first, call the
 * facade, and undo the local change if the call faults, raising property changes so the role check
 * boxes show the outcome.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.ServiceModel;
    using System.Xml.Linq;

    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.ServiceFaults;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Presentation.SystemSetup.Resources;
    using Ascom.Unite.Presentation.ViewModels;
    using Ascom.Unite.Services.Commands.Commands;
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    using Microsoft.Win32;

    using Prism.Mvvm;
    using Prism.Regions;

    public partial class InfrastructureViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Reads selectedModule.Id without a null check, so it assumes a module is selected. The
        /// file content goes through a local check, then a command, then a capability reload for
        /// the selected module.
        /// </summary>
        private void AddModuleKey()
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = LocalizationResource.Infrastructure_PleaseSelectModuleKeyFile,
                Filter = "Xml Files (.xml)|*.xml|All Files (*.*)|*.*",
                FilterIndex = 1,
                Multiselect = false,
                ReadOnlyChecked = true,
                RestoreDirectory = true
            };

            // ShowDialog returns a nullable bool, and both null and false mean the user cancelled.
            var dialogResult = openFileDialog.ShowDialog();

            if (dialogResult != true)
            {
                return;
            }

            var moduleKeyFile = File.ReadAllText(openFileDialog.FileName);

            // Malformed files are rejected here with a dialog, before any command is sent.
            if (!IsValidModuleKeyContent(moduleKeyFile))
            {
                CommonDialogHelpers.ShowInformationDialog(LocalizationResource.Infrastructure_BadModuleKeyFile_Title.ToString, LocalizationResource.Infrastructure_BadModuleKeyFileContect_Statement.ToString, ModalDialogIconType.Information);
                return;
            }

            var command = new AddModuleKeyFileCommand
            {
                ModuleId = selectedModule.Id,
                ModuleKeyFile = moduleKeyFile
            };

            // Returning true from this callback marks the signature fault as dealt with after its
            // dialog is shown; any other exception returns false.
            CommandFacade.Instance.SendCommand(
                    command,
                    exception =>
                    {
                        if (exception is FaultException<InvalidModuleKeySignatureServiceFault>)
                        {
                            CommonDialogHelpers.ShowInformationDialog(
                                LocalizationResource.Infrastructure_BadModuleKeyFile_Title.ToString,
                                LocalizationResource.Infrastructure_BadModuleKeySignature_Statement.ToString,
                                ModalDialogIconType.Information);
                            return true;
                        }

                        return false;
                    }).ContinueWith(
                task1 =>
                {
                    // A faulted task ends the flow here, so no capability reload happens.
                    if (task1.IsFaulted)
                    {
                        return;
                    }

                    // The signature fault can also arrive as a faulted result rather than an
                    // exception; both routes show the same dialog and stop before the reload.
                    if (task1.Result.IsFaulted && task1.Result.ServiceFault is InvalidModuleKeySignatureServiceFault)
                    {
                        CommonDialogHelpers.ShowInformationDialog(
                            LocalizationResource.Infrastructure_BadModuleKeyFile_Title.ToString,
                            LocalizationResource.Infrastructure_BadModuleKeySignature_Statement.ToString,
                            ModalDialogIconType.Information);
                        return;
                    }
                    // Uses SelectedModule as it is when the command completes, not the module
                    // captured when the file was picked.
                    SystemSetupFacade.Instance.GetCapability(ModuleConverter.ConvertUi(SelectedModule)).ContinueWith(
                        task =>
                        {
                            if (task.IsFaulted)
                            {
                                return;
                            }

                            // The continuation can run off the UI thread, so the bound property is
                            // set through the dispatcher.
                            Dispatcher.BeginInvoke(() => { SelectedModuleCapability = task.Result; });
                        });
                });
        }

        /// <summary>
        /// Returns false when the text is not XML, or when a SignatureVersion element is present
        /// with a value other than "5". It also returns false unless there is exactly one
        /// SerialData and one Signature element, and unless SerialData holds exactly one Customer
        /// and one ModuleKey element. Any exception becomes false. Example: a file with no
        /// SignatureVersion element but all other parts passes. A file with two SignatureVersion
        /// elements makes SingleOrDefault throw, so it fails.
        /// </summary>
        private bool IsValidModuleKeyContent(string moduleKeyFile)
        {
            var isValidContent = true;
            try
            {
                var moduleKeyNode = XDocument.Parse(moduleKeyFile);
                // SingleOrDefault yields null when the element is absent, so the version check is
                // skipped. With more than one match it throws, which the catch turns into false.
                var signatureVersionNode = moduleKeyNode.Descendants("SignatureVersion").SingleOrDefault();
                if (signatureVersionNode != null && signatureVersionNode.Value != "5")
                {
                    return false;
                }

                // Single throws on zero or several matches, so these reads act as "exactly one"
                // checks. The discarded values are not used.
                var serialData = moduleKeyNode.Descendants("SerialData").Single().Value;
                _ = moduleKeyNode.Descendants("Signature").Single().Value;

                // The text value of SerialData is parsed again as XML markup. Wrapping it in a
                // root element lets it contain several top-level elements.
                var xmlSerialData = XDocument.Parse($"<root>{serialData}</root>");
                _ = xmlSerialData.Descendants("Customer").Single().Value;
                _ = xmlSerialData.Descendants("ModuleKey").Single().Value;
            }
            catch
            {
                isValidContent = false;
            }

            return isValidContent;
        }

        /// <summary>
        /// Turns five module fault types into localized messages recorded under the given key and
        /// returns true. Any other exception returns false and records nothing.
        /// </summary>
        private bool HandleModuleServiceFault(string key, Exception exception)
        {
            if (exception is FaultException<ModuleCommunicationServiceFault> moduleCommunicationServiceFault)
            {
                // StatusCode is turned into an invariant-culture string and parsed as a
                // ModuleStateKind. Enum.Parse accepts a numeric string, so a status of 3 becomes
                // "3" and then (ModuleStateKind)3, even if no member has that value.
                var state = (ModuleStateKind)Enum.Parse(typeof(ModuleStateKind), moduleCommunicationServiceFault.Detail.StatusCode.ToString(CultureInfo.InvariantCulture), true);
                // An ErrorCode of 401 selects the security message text. Either text is formatted
                // with the module Uri and the parsed state as arguments.
                var message = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe(moduleCommunicationServiceFault.Detail.ErrorCode == 401 ? "ModulesViewModel_ModuleCommunicationSecurityServiceFault" : "ModulesViewModel_ModuleCommunicationServiceFault"), moduleCommunicationServiceFault.Detail.Uri, state);

                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.System, message));
                return true;
            }

            if (exception is FaultException<ModuleOperationServiceFault> moduleOperationServiceFault)
            {
                string message;

                // Three operation statuses have their own resource text and all others use the
                // generic one. The status number is passed as the format argument whichever text
                // is chosen.
                switch (moduleOperationServiceFault.Detail.OperationStatus)
                {
                    case 101:
                        message = resourceManager.GetStringSafe("ModulesViewModel_ModuleOperationServiceFault_OtherConnected");
                        break;
                    case 103:
                        message = resourceManager.GetStringSafe("ModulesViewModel_ModuleOperationServiceFault_InternalError");
                        break;
                    case 108:
                        message = resourceManager.GetStringSafe("ModulesViewModel_ModuleOperationServiceFault_CapacityLimitReached");
                        break;
                    default:
                        message = resourceManager.GetStringSafe("ModulesViewModel_ModuleOperationServiceFault_Generic");
                        break;
                }

                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.System, string.Format(CultureInfo.CurrentUICulture, message, moduleOperationServiceFault.Detail.OperationStatus)));
                return true;
            }

            // The remaining three fault types map to fixed resource texts with no format
            // arguments.
            if (exception is FaultException<ModuleUpdateUriWrongModuleKeyServiceFault>)
            {
                var message = resourceManager.GetStringSafe("ModulesViewModel_ModuleUpdateUriWrongModuleKeyServiceFault_Description");
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.System, message));
                return true;
            }

            if (exception is FaultException<ModuleUpdateUriWrongModuleKindServiceFault>)
            {
                var message = resourceManager.GetStringSafe("ModulesViewModel_ModuleUpdateUriWrongModuleKindServiceFault_Description");
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.System, message));
                return true;
            }

            if (exception is FaultException<PrefixCallIdCollisionServiceFault>)
            {
                var message = resourceManager.GetStringSafe("ModulesViewModel_PrefixCallIdCollisionServiceFault");
                ServiceFaultInfoHandler.AddFault(key, new ServiceFaultInfo(ServiceFaultKind.System, message));
                return true;
            }

            // Unrecognized exceptions are left for the caller to handle.
            return false;
        }

        private void RaiseSelectedModuleChanged() => SelectedModuleChanged?.Invoke(this, new EventArgs());

        /// <summary>
        /// The confirmation statement depends only on whether an Active Directory entry is being
        /// deleted.
        /// </summary>
        private string OnDeleteModuleStatementMethod()
        {
            if (IsActiveDirectory)
            {
                return resourceManager.GetStringSafe("Modules.Confirmation.DeleteActiveDirectory.Statement");
            }
            return resourceManager.GetStringSafe("Modules.Confirmation.DeleteModule.Statement");
        }

        /// <summary>
        /// For a domain "corp" the question gets "'corp'"; an empty or null domain gives an empty
        /// argument. If IsActiveDirectory is set but no entry is selected, the module template is
        /// used with SelectedModule.Name.
        /// </summary>
        private string OnDeleteModuleQuestionMethod()
        {
            if (IsActiveDirectory && SelectedActiveDirectory != null)
            {
                var dotCommaDomain = string.IsNullOrEmpty(SelectedActiveDirectory.Domain) ? string.Empty : "'" + SelectedActiveDirectory.Domain + "'";
                return string.Format(resourceManager.GetStringSafe("Modules.Confirmation.DeleteActiveDirectory.QuestionTemplate"), dotCommaDomain);
            }

            return string.Format(resourceManager.GetStringSafe("Modules.Confirmation.DeleteModule.QuestionTemplate"), SelectedModule.Name);
        }

        /// <summary>
        /// Active Directory entries can always be deleted. A module needs to be selected, must not
        /// be a communication server, and must not be in the Configured, Disabled or Unknown state.
        /// </summary>
        private bool OnDeleteModuleCanExecuteMethod()
        {
            if (IsActiveDirectory)
            {
                return true;
            }

            return SelectedModule != null
                   && SelectedModule.Kind != ModuleKind.UniteCommunicationServer
                   && SelectedModule.State != ModuleStateKind.Configured
                   && SelectedModule.State != ModuleStateKind.Disabled
                   && SelectedModule.State != ModuleStateKind.Unknown;
        }

        /// <summary>
        /// Handles the deletion notification. The site is refreshed only when an Active Directory
        /// entry was selected, but the cached list and the selection are cleared in every case.
        /// </summary>
        private void ActiveDirectoryDeleted(Ascom.Unite.Services.DataContracts.Notification.NotificationData data)
        {
            if (IsActiveDirectory && SelectedActiveDirectory != null)
            {
                Refresh(selectedSite);
            }

            activeDirectories.Clear();
            SelectedActiveDirectory = null;
            OnPropertyChanged(() => ShowActiveDirectoriesCard);
        }

        /// <summary>
        /// Receives the confirmation dialog result, where null or false means the user declined.
        /// </summary>
        private void OnDeleteModule(bool? result)
        {
            if (!result.HasValue || !result.Value)
            {
                return;
            }

            if (IsActiveDirectory)
            {
                if (SelectedActiveDirectory is not null)
                {
                    // The Active Directory path sets no busy state and does not wait on the call.
                    SystemSetupFacade.Instance.DeleteActiveDirectory(SelectedActiveDirectory, selectedSite);
                }

                return;
            }

            // The busy flag is keyed by this method's name and is cleared in the continuation
            // below.
            BusyWaiter.SetBusyState(nameof(OnDeleteModule), true);

            SystemSetupFacade.Instance.DeleteModule(
                    SelectedModule.Id,
                    selectedSite,
                    exception =>
                    {
                        // A communication fault opens a second confirmation that offers deletion
                        // without disconnecting. Returning true marks the original fault as
                        // handled. The fallback uses SelectedModule.Id as it is when the user
                        // answers.
                        if (exception is FaultException<ModuleCommunicationServiceFault>)
                        {
                            CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "Modules.Confirmation.DeleteModuleWithoutCommunication.Title", "Modules.Confirmation.DeleteModuleWithoutCommunication.Statement", "Modules.Confirmation.DeleteModuleWithoutCommunication.Question", dialogResult =>
                            {
                                if (dialogResult.HasValue && dialogResult.Value)
                                {
                                    SystemSetupFacade.Instance.DeleteModuleWithoutDisconnect(SelectedModule.Id, selectedSite, HandleDeleteModuleExceptions);
                                }
                            });
                            return true;
                        }

                        // All other exceptions are passed to HandleDeleteModuleExceptions, whose
                        // return value says whether they were handled.
                        return HandleDeleteModuleExceptions(exception);
                    })
                .ContinueWith(
                    completed =>
                    {
                        // Runs whether the delete succeeded or faulted. It does not wait for the
                        // delete-without-disconnect fallback, whose dialog may still be open.
                        UpdateModuleRolesBySite();

                        Dispatcher.BeginInvoke(() =>
                        {
                            BusyWaiter.SetBusyState(nameof(OnDeleteModule), false);
                            OnPropertyChanged(() => ShowRefreshButton);
                        });
                    });
        }

        /// <summary>
        /// Does nothing without a site. Roles are fetched, grouped by module id, and each matching
        /// module's role list is replaced on the dispatcher. A module that has no entry in the
        /// result keeps its previous roles; for example, with roles returned only for modules A and
        /// B, module C is left unchanged.
        /// </summary>
        private void UpdateModuleRolesBySite()
        {
            if (selectedSite == null)
            {
                return;
            }

            SystemSetupFacade.Instance.GetModuleRolesBySite(selectedSite).ContinueWith(
                task2 =>
                {
                    if (task2.IsFaulted)
                    {
                        return;
                    }

                    Dispatcher.BeginInvoke(() =>
                    {
                        foreach (var moduleRoleGroup in task2.Result.GroupBy(item => item.ModuleId))
                        {
                            var module = modules.FirstOrDefault(item => item.Id == moduleRoleGroup.Key);
                            if (module is not null)
                            {
                                module.ModuleRoles.Clear();
                                module.ModuleRoles.AddRange(moduleRoleGroup.Select(item => item.RoleKey.Key));
                            }
                        }

                        // These four flags are read from the role lists, so they are re-raised
                        // after the lists change.
                        OnPropertyChanged(() => IsActivityLogger);
                        OnPropertyChanged(() => IsFaultHandler);
                        OnPropertyChanged(() => IsGroupModule);
                        OnPropertyChanged(() => IsDeviceManagerModule);
                    });
                });
        }

        /// <summary>
        /// Each of the four role flags forwards to ModuleRoleChanged with its fixed role key.
        /// </summary>
        private void OnIsDeviceManagerModuleChanged(bool newValue) => ModuleRoleChanged(ModuleRoleDataContract.RoleKeys.DeviceManager, newValue);

        private void OnIsGroupModuleChanged(bool newValue) => ModuleRoleChanged(ModuleRoleDataContract.RoleKeys.MessageGroups, newValue);

        private void OnIsFaultHandlerChanged(bool newValue) => ModuleRoleChanged(ModuleRoleDataContract.RoleKeys.FaultHandler, newValue);

        private void OnIsActivityLoggerChanged(bool newValue) => ModuleRoleChanged(ModuleRoleDataContract.RoleKeys.ActivityLogger, newValue);

        /// <summary>
        /// Adds the role key locally if the module does not already hold it (case-insensitive),
        /// then calls the facade. Unique-per-site roles use the endpoint that also removes the role
        /// from other modules. On a fault the key is removed again only if this call added it, and
        /// the property change is raised in every case.
        /// </summary>
        private void AddRole(ModuleRoleDataContract.RoleKeySpec role)
        {
            // The module is captured so the rollback acts on the same module even if the selection
            // changes meanwhile.
            var saveModule = selectedModule;

            var added = false;
            if (!saveModule.ModuleRoles.Contains(role.Key, StringComparer.InvariantCultureIgnoreCase))
            {
                saveModule.ModuleRoles.Add(role.Key);
                added = true;
            }

            if (role.IsUniquePerSite)
            {
                SystemSetupFacade.Instance.AddOrUpdateModuleRoleRemoveFromExisting(new ModuleRoleModel
                {
                    ModuleId = saveModule.Id,
                    RoleKey = role
                }, selectedSite).ContinueWith(task =>
                {
                    if (task.IsFaulted & added)
                    {
                        saveModule.ModuleRoles.RemoveAll(s => s.Equals(role.Key, StringComparison.InvariantCultureIgnoreCase));
                    }

                    RaisePropertyChangedByRoleKey(role.Key);
                });
            }
            else
            {
                SystemSetupFacade.Instance.AddOrUpdateModuleRoleMultipleAllowed(new ModuleRoleModel
                {
                    ModuleId = saveModule.Id,
                    RoleKey = role
                }, selectedSite).ContinueWith(task =>
                {
                    if (task.IsFaulted & added)
                    {
                        saveModule.ModuleRoles.RemoveAll(s => s.Equals(role.Key, StringComparison.InvariantCultureIgnoreCase));
                    }

                    RaisePropertyChangedByRoleKey(role.Key);
                });
            }
        }

        /// <summary>
        /// Decides what a role check-box change does, based on which modules currently hold the
        /// role. Example: a unique role held only by module X and ticked on module Y gives one
        /// holder with a different id, so a replace confirmation is shown. Ticked on X itself, or
        /// with no holder, the role is added directly.
        /// </summary>
        private void ModuleRoleChanged(ModuleRoleDataContract.RoleKeySpec role, bool value)
        {
            var oldRoleHandlers = modules.Where(module => module.ModuleRoles.Contains(role.Key, StringComparer.InvariantCultureIgnoreCase)).ToList();

            if (value)
            {
                // Adds directly when no module holds the role, when only the selected module holds
                // it, or when the role allows several holders.
                if (oldRoleHandlers.Count == 0 || (oldRoleHandlers.Count == 1 && oldRoleHandlers.First().Id == selectedModule.Id) || !role.IsUniquePerSite)
                {
                    AddRole(role);
                }
                else if (oldRoleHandlers.Count == 1)
                {
                    ShowReplaceRole(role, oldRoleHandlers);
                }
                else if (oldRoleHandlers.Count > 1)
                {
                    // This is a Unique Role yet multiple other modules are having it.
                    CommonDialogHelpers.ShowInformationDialog(resourceManager, string.Format("Modules_Information_MultipleUniqueRole_{0}_Title", role.Key), string.Format("Modules_Information_MultipleUniqueRole_{0}_Statement", role.Key), ModalDialogIconType.Information, () => RaisePropertyChangedByRoleKey(role.Key));
                }
            }
            else
            {
                // The selected module is the only holder. For MessageGroups that cannot be
                // removed, and other roles need confirmation.
                if (oldRoleHandlers.Count == 1 && oldRoleHandlers[0].Id == selectedModule.Id)
                {
                    if (role == ModuleRoleDataContract.RoleKeys.MessageGroups)
                    {
                        CommonDialogHelpers.ShowInformationDialog(resourceManager, string.Format("Modules_Information_UniqueRoleDeleteError_{0}_Title", role.Key), string.Format("Modules_Information_UniqueRoleDeleteError_{0}_Statement", role.Key), ModalDialogIconType.Information, () => RaisePropertyChangedByRoleKey(role.Key));
                    }
                    else
                    {
                        ShowDeleteRole(role);
                    }
                }
                else
                {
                    // Covers every other untick case: no holder, several holders, or a single
                    // holder that is not the selected module.
                    if (role == ModuleRoleDataContract.RoleKeys.MessageGroups)
                    {
                        // All messaging groups are fetched with a page size of int.MaxValue. The
                        // role is kept while any group belongs to the module it was unticked on,
                        // which is captured, as the selection may change while the search runs.
                        var module = selectedModule;
                        UserFacade.Instance.SearchMessagingGroups(string.Empty, SearchStateModel.Empty(int.MaxValue), null).ContinueWith(task =>
                        {
                            // Item1 of the search result holds the groups. If any group belongs to
                            // the captured module, the role stays and its flag is re-raised to
                            // reset the check box; otherwise the role is removed from that module.
                            if (task.Result.Item1.Any(item => item.ModuleId == module.Id))
                            {
                                var title = string.Format("Modules_Information_UniqueRoleDeleteError_{0}_Title", role.Key);
                                var rolesStatement = string.Format(resourceManager.GetStringSafe("Modules_Information_MessageGroups_Exist_Statement"), module.Name);
                                CommonDialogHelpers.ShowInformationDialog(resourceManager, title, rolesStatement.ToString, ModalDialogIconType.Information, () => RaisePropertyChangedByRoleKey(role.Key));
                            }
                            else
                            {
                                DeleteRole(role, module);
                            }
                        });
                    }
                    else
                    {
                        DeleteRole(role);
                    }
                }
            }
        }

        /// <summary>
        /// Resource keys are built from the role key, and the statement names the first current
        /// holder. Confirming calls AddRole, which moves a unique role through the
        /// remove-from-existing endpoint. Declining re-raises the flag so the check box returns to
        /// its stored state.
        /// </summary>
        private void ShowReplaceRole(ModuleRoleDataContract.RoleKeySpec role, IEnumerable<ModuleUiModel> oldRoleHandlers)
        {
            var statement = string.Format(resourceManager.GetStringSafe(string.Format("Modules_Confirmation_ReplacingUniqueRole_{0}_Statement", role.Key)), oldRoleHandlers.First().Name);
            var question = resourceManager.GetStringSafe(string.Format("Modules_Confirmation_ReplacingUniqueRole_{0}_Question", role.Key));

            CommonDialogHelpers.ShowConfirmationDialog(resourceManager.GetStringSafe(string.Format("Modules_Confirmation_ReplacingUniqueRole_{0}_Title", role.Key)), statement.ToString, question.ToString, dialogResult =>
            {
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    AddRole(role);
                }
                else
                {
                    RaisePropertyChangedByRoleKey(role.Key);
                }
            });
        }

        private void ShowDeleteRole(ModuleRoleDataContract.RoleKeySpec role)
        {
            // The statement text gets two line breaks as its format argument.
            var statement = string.Format(resourceManager.GetStringSafe(string.Format("Modules_Confirmation_RemovingUniqueRole_{0}_Statement", role.Key)), Environment.NewLine + Environment.NewLine);

            CommonDialogHelpers.ShowConfirmationDialog(resourceManager.GetStringSafe(string.Format("Modules_Confirmation_RemovingUniqueRole_{0}_Title", role.Key)), statement.ToString, resourceManager.GetStringSafe(string.Format("Modules_Confirmation_RemovingUniqueRole_{0}_Question", role.Key)).ToString, dialogResult =>
            {
                // Confirming removes the role from the selected module; declining re-raises the
                // flag to reset the check box.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    DeleteRole(role);
                }
                else
                {
                    RaisePropertyChangedByRoleKey(role.Key);
                }
            });
        }

        /// <summary>
        /// Removes every case-insensitive match of the role key locally, from the given module or
        /// else the selected one, then asks the facade to delete it. On a fault the key is restored
        /// once, but only if something was removed and the key has not been added back meanwhile.
        /// The flag is raised in every case.
        /// </summary>
        private void DeleteRole(ModuleRoleDataContract.RoleKeySpec role, ModuleUiModel module = null)
        {
            var saveModule = module ?? selectedModule;

            var removedCount = saveModule.ModuleRoles.RemoveAll(s => s.Equals(role.Key, StringComparison.InvariantCultureIgnoreCase));

            SystemSetupFacade.Instance.DeleteModuleRole(new ModuleRoleModel
            {
                ModuleId = saveModule.Id,
                RoleKey = role
            }, selectedSite).ContinueWith(task =>
            {
                if (task.IsFaulted && removedCount > 0 && !saveModule.ModuleRoles.Contains(role.Key, StringComparer.InvariantCultureIgnoreCase))
                {
                    saveModule.ModuleRoles.Add(role.Key);
                }

                RaisePropertyChangedByRoleKey(role.Key);
            });
        }
    }
}
