/*
 * Edits a user's access rights and module selections in a dialog, starting from a parent
 * user-details view model, and writes the results back to that parent only through Save. The
 * constructor copies the parent's module selection state, so toggling modules here leaves the
 * parent untouched until saving. RightsView is assigned from outside and must be set before
 * SetupPropertyChanged, ShowModules, OnClosing or Save run. OnClosing compares the dialog state
 * with the parent and may offer to save, discard or stay open. Save sends the changed rights, then
 * the authorization kind, then each module selection that differs.
 */
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Mvvm;
using AutoMapper;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public class EditAccessRightsViewModel : BindableBase
    {
        public readonly UserDetailsViewModel parent;
        /// <summary>
        /// Set only by CloseDialogCommand; it makes OnClosing return true without comparing state
        /// or prompting.
        /// </summary>
        private bool isClosingFromCancelButton;

        readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.Users.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        public EditAccessRightsViewModel(UserDetailsViewModel parent)
        {
            this.parent = parent;
            InitializeCommands();

            ModuleSelections = new ObservableCollection<GenericSelectionElement<GenericListItem<int>>>();
            // Each copy wraps the parent's ItemText and Model in a new list item and takes its
            // IsSelected value; the Model is kept so that later code can match each copy back to
            // its parent entry.
            ModuleSelections.AddRange(parent.ModuleSelections.Select(item => new GenericSelectionElement<GenericListItem<int>>(new GenericListItem<int>(item.Element.ItemText, item.Element.Model), item.IsSelected, true)));
            // Assigned after ModuleSelections is filled because the setter deselects every copy
            // when the kind is AllRights.
            UserModuleAuthorizationKind = parent.UserModuleAuthorizationKind;
        }

        /// <summary>
        /// Fixed values for the bindings, so this dialog always shows its rights as editable and
        /// never as managed elsewhere or busy.
        /// </summary>
        public bool AccessRightsManagedByAD => false;
        public bool AccessRightsManagedBySCIM => false;
        public bool IsInEditMode => true;
        public bool IsBusyAddingUserToAccessRightGroup => false;

        public UserModel Model => parent.Model;

        public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsView { get; set; }
        public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsViewLeft { get; set; }
        public IEnumerable<IEnumerable<AccessRightGroupConnection>> RightsViewRight { get; set; }


        public ObservableCollection<GenericSelectionElement<GenericListItem<int>>> ModuleSelections { get; private set; }
        private UserDetailsViewModel.UserModuleAuthorizationKindEnum userModuleAuthorizationKind;
        public UserDetailsViewModel.UserModuleAuthorizationKindEnum UserModuleAuthorizationKind
        {
            get => userModuleAuthorizationKind;
            set
            {
                userModuleAuthorizationKind = value;
                OnPropertyChanged(() => UserModuleAuthorizationKind);
                // Save derives the kind from whether any module is selected, so clearing all
                // selections here keeps the two consistent.
                if (value == UserDetailsViewModel.UserModuleAuthorizationKindEnum.AllRights)
                    ModuleSelections.ForEach(ms => ms.IsSelected = false);
            }
        }

        public bool ShowModules
        {
            get
            {
                // Modules are offered only when there is more than one, and only while some
                // existing right belongs to the modules GUI group.
                if (ModuleSelections != null && ModuleSelections.Count > 1)
                    return RightsView.Any(group => group.Any(item => item.Exists == true && item.AccessRightGroup.GuiGroupIndex == AccessRightGroupModel.GuiGroups.ModulesGroup));
                else
                    return false;
            }
        }

        public DelegateCommand CloseDialogCommand { get; set; }

        public DelegateCommand SaveCommand { get; set; }

        public void SetupPropertyChanged()
        {
            foreach (var item in RightsView.SelectMany(item => item))
                item.PropertyChanged += Right_PropertyChanged;
        }

        public void DetachPropertyChanged()
        {
            foreach (var item in RightsView.SelectMany(item => item))
                item.PropertyChanged -= Right_PropertyChanged;
        }

        public bool OnClosing()
        {
            // && binds tighter than ||, so the dialog closes silently after Cancel, or when
            // neither the rights nor the module selections differ from the parent.
            if (isClosingFromCancelButton ||
                parent.ChangedAccessRights(RightsView).Count == 0 && !ChangedModuleSelections())
            {
                DetachPropertyChanged();
                return true;
            }
            else
            {
                var result = CommonDialogHelpers.ShowYesNoCancelDialog(resourceManager.GetString("AccessRights_Dialog_Header"), resourceManager.GetString("AccessRights_Dialog_Message"));

                // A null result is the dialog's cancel choice; returning false keeps this window
                // open.
                if (result == null)
                {
                    DetachPropertyChanged();
                    return false;
                }
                else if (result == true)
                {
                    Save();
                    DetachPropertyChanged();
                    return true;
                }
                else
                {
                    DetachPropertyChanged();
                    return true;
                }
            }
        }

        private void InitializeCommands()
        {
            // set command
            CloseDialogCommand = new DelegateCommand(() =>
            {
                isClosingFromCancelButton = true;
                SystemCommands.CloseWindow(Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive));
            });

            SaveCommand = new DelegateCommand(() =>
            {
                if (parent.ChangedAccessRights(RightsView).Count > 0 || ChangedModuleSelections())
                    Save();

                // Save is async void and is not awaited, so closing starts while the parent
                // updates may still be running.
                CloseDialogCommand.Execute();
            });
        }

        private async void Save()
        {
            // The changed rights are computed again against the parent at the moment of saving.
            await parent.SetAccessRights(parent.ChangedAccessRights(RightsView));

            // Update the module access rights
            userModuleAuthorizationKind = ModuleSelections.Any(selection => selection.IsSelected) ? UserDetailsViewModel.UserModuleAuthorizationKindEnum.SpecifiedModules : UserDetailsViewModel.UserModuleAuthorizationKindEnum.AllRights;

            // If selection is for all the modules, there's no item to toggle
            // so we need to update explicitly
            if (userModuleAuthorizationKind == UserDetailsViewModel.UserModuleAuthorizationKindEnum.AllRights && userModuleAuthorizationKind != parent.UserModuleAuthorizationKind)
                parent.UserModuleAuthorizationKind = userModuleAuthorizationKind;

            else
            {
                // Reached for SpecifiedModules, or when AllRights is unchanged. For example, if
                // the parent has A selected and this dialog has only B selected, the kind becomes
                // SpecifiedModules, A is set false and passed to SelectModule, then B is set true
                // and passed to SelectModule.
                parent.UserModuleAuthorizationKind = userModuleAuthorizationKind;
                foreach (var selection in ModuleSelections)
                {
                    // First throws if no parent entry shares this Model; the constructor's copying
                    // keeps every copy matchable.
                    var parentSelection = parent.ModuleSelections.First(item => item.Element.Model == selection.Element.Model);
                    if (selection.IsSelected != parentSelection.IsSelected)
                    {
                        parentSelection.IsSelected = selection.IsSelected;
                        await parent.SelectModule(parentSelection);
                    }
                }
            }
        }

        public void GroupRightChanged()
        {
        }

        private void Right_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any right raises ShowModules, since an Exists change can
            // alter its result.
            OnPropertyChanged(() => ShowModules);
        }

        /// <summary>
        /// Returns true at the first copy whose selection differs from the matching parent entry,
        /// and false when none differ, including when there are no modules.
        /// </summary>
        private bool ChangedModuleSelections()
        {
            foreach (var selection in ModuleSelections)
            {
                var parentSelection = parent.ModuleSelections.First(item => item.Element.Model == selection.Element.Model);
                if (selection.IsSelected != parentSelection.IsSelected)
                    return true;
            }

            return false;
        }
    }
}
