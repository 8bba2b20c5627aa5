/*
 * Manages the edit-activations workflow for the dual-mode tree through a flag and three commands.
 * Edit stores a snapshot of the control's activated organizations and toggles activation mode.
 * Apply compares the current activated list with that snapshot by Id, raises ActivationsChanged
 * with the differences, and leaves the mode only when no handler cancelled. Cancel restores the
 * snapshot. ParentControl must be set, and Edit must run before Apply or Cancel, because both read
 * the snapshot.
 */
using Ascom.Unite.Presentation.Controls.OrganizationListBox.Views;
using Ascom.Unite.Presentation.Controls.OrganizationListBox.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace Ascom.Unite.Presentation.Controls.OrganizationTreeView
{
    public class OrganizationDualModeTreeViewModel : BindableBase
    {
        #region Commands
        public DelegateCommand ChangeActivationMode { get; set; }

        public DelegateCommand ApplyActivations { get; set; }

        public DelegateCommand CancelActivations { get; set; }

        public OrganizationDualModeTreeViewModel()
        {
            ChangeActivationMode = new DelegateCommand(() =>
            {
                // A new list is made so that later edits to the activated collection do not change
                // the stored snapshot.
                activationsMemory = new List<OrganizationModel>();
                activationsMemory.AddRange(ParentControl.ActivatedOrganizations);

                IsInActivationMode = !IsInActivationMode;
            });

            ApplyActivations = new DelegateCommand(() =>
            {
                // Both differences are matched by Id. For example, with a snapshot of {1, 2} and
                // current activations of {2, 3}, the first list is [3] (newly activated) and the
                // second is [1] (no longer activated).
                var e = new ActivationEventArgs(ParentControl.ActivatedOrganizations
                       .Where(item => !activationsMemory.Any(memory => memory.Id == item.Id)).ToList(),
                       activationsMemory
                       .Where(memory => !ParentControl.ActivatedOrganizations.Any(item => item.Id == memory.Id)).ToList());

                OnActivationsChanged(e);

                // A cancelled apply keeps activation mode on and shows the handler's message, so
                // the user can correct the activations and try again.
                if (e.Cancel)
                {
                    ErrorMessage = e.Message;
                    return;
                }

                // Toggles the mode rather than setting it to false, so it relies on Apply being
                // reachable only while activation mode is on.
                IsInActivationMode = !IsInActivationMode;
                // Only the first selected organization is checked. If its Id is no longer among
                // the activated organizations, it is removed from the selection.
                var selected = ParentControl.SelectedOrganizations.FirstOrDefault();
                if (selected != null && !ParentControl.ActivatedOrganizations.Any(item => item.Id == selected.Id))
                {
                    ParentControl.SelectedOrganizations.Remove(selected);
                }

                // Clears any message left by an earlier cancelled apply.
                ErrorMessage = null;
            });

            CancelActivations = new DelegateCommand(() =>
            {
                // Assigns a new collection instead of editing the existing one, so the dependency
                // property changes and bindings pick up the restored list.
                ParentControl.ActivatedOrganizations = new ObservableCollection<OrganizationModel>(activationsMemory);
                IsInActivationMode = !IsInActivationMode;
            });
        }

        #endregion
        public OrganizationDualModeTree ParentControl { get; set; }

        #region Activations Changed
        /// <summary>
        /// Activations Changed
        /// </summary>
        public event ActivationsChangedEventHandler ActivationsChanged;

        /// <summary>
        /// Raises the <see cref="ActivationsChanged"/> event.
        /// </summary>
        /// <param name="e">The <see cref="ActivationEventArgs"/>.</param>
        protected virtual void OnActivationsChanged(ActivationEventArgs e)
        {
            ActivationsChanged?.Invoke(this, e);
        }
        #endregion


        #region Activation mode

        /// <summary>
        /// Set only by the edit command, and it stays null until Edit has run once.
        /// </summary>
        private List<OrganizationModel> activationsMemory;
        private bool isInActivationMode;
        public bool IsInActivationMode
        {
            get => isInActivationMode;
            set
            {
                // Raises a notification on every assignment, even when the value does not change.
                isInActivationMode = value;
                OnPropertyChanged(() => IsInActivationMode);
            }
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get => errorMessage;
            set
            {
                errorMessage = value;
                OnPropertyChanged(() => ErrorMessage);
            }
        }
        #endregion
    }
}
