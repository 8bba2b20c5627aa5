/*
 * Models one staff console for a UI: its identity, the view client it is paired with and a pairing
 * status, plus a command that pairs it with the view client passed as the command parameter.
 * Running the command assigns PairedViewClientId at once unless PairStatus says the console is
 * paired with another view client, in which case a confirmation dialog decides. PairStatus is its
 * own field, separate from the id; a change of id only re-raises the PairStatus notification.
 * Changes of PairStatus in turn drive ShouldBeEnabled.
 */
using System;
using Prism.Commands;
using Prism.Events;
using Ascom.Unite.EventView.Presentation.Facades;
using Ascom.Unite.EventView.Presentation.Module.Facades;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Events;

namespace Ascom.Unite.EventView.Presentation.Module.Models
{
    public class TelligenceStaffConsoleUiModel : NotificationObjectExtended
    {
        /// <summary>
        /// Set only by the five-argument constructor; the three-argument constructor leaves it
        /// null.
        /// </summary>
        private readonly Func<Guid?> getSelectedViewClientIdFunc;
        private Guid? pairedViewClientId;
        private string pairedViewClientDescription;
        private ConsolePairMode pairStatus;

        public TelligenceStaffConsoleUiModel(Guid deviceId, string id, string description)
        {
            // The command is created first, so it exists before either constructor assigns any
            // property.
            PairUnpairClientAndConsoleCommand = new DelegateCommand<Guid?>(PairUnpairClientAndConsole, CanPairUnpairClientAndConsole);
            DeviceId = deviceId;
            Id = id;
            Description = description;
        }

        /// <summary>
        /// Chains to the three-argument constructor, so the command and identity are set before the
        /// paired id is assigned through its notifying setter.
        /// </summary>
        public TelligenceStaffConsoleUiModel(Guid deviceId, string id, string description, Guid? pairedWithViewClientId, Func<Guid?> getSelectedViewClientIdFunc) : this(deviceId, id, description)
        {
            this.getSelectedViewClientIdFunc = getSelectedViewClientIdFunc;
            PairedViewClientId = pairedWithViewClientId;
        }

        public DelegateCommand<Guid?> PairUnpairClientAndConsoleCommand { get; }

        public string Id { get; }

        public string Description { get; set; }

        public string PairedViewClientDescription
        {
            get { return pairedViewClientDescription; }
            set
            {
                // Assigning the same text again returns early and raises no notification.
                if (value == pairedViewClientDescription)
                    return;
                pairedViewClientDescription = value;
                OnPropertyChanged( () => PairedViewClientDescription );
            }
        }

        public Guid DeviceId { get; }

        public Guid? PairedViewClientId
        {
            get { return pairedViewClientId; }
            set
            {
                // The static object Equals compares boxed nullable Guids, so two nulls count as
                // equal and no notification is raised for them.
                if (!Equals(pairedViewClientId, value))
                {
                    pairedViewClientId = value;
                    OnPropertyChanged( () => PairedViewClientId );
                    // PairStatus is re-announced so bindings re-read it when the paired id
                    // changes, although this setter does not change the pairStatus field.
                    OnPropertyChanged( () => PairStatus );
                }
            }
        }

        public ConsolePairMode PairStatus
        {
            get { return pairStatus; }
            set
            {
                if (value == pairStatus)
                    return;
                pairStatus = value;
                OnPropertyChanged( () => PairStatus );
                // ShouldBeEnabled is computed from PairStatus, so it must be re-announced whenever
                // PairStatus changes.
                OnPropertyChanged(() => ShouldBeEnabled );
            }
        }

        public bool ShouldBeEnabled
        {
            get
            {
                // NotPaired and PairedWithThisViewClient give true and PairedWithOtherViewClient
                // gives false; any other enum value throws ArgumentOutOfRangeException.
                switch(PairStatus)
                {
                    case ConsolePairMode.NotPaired: return true;
                    case ConsolePairMode.PairedWithThisViewClient: return true;
                    case ConsolePairMode.PairedWithOtherViewClient: return false;
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Re-raises the PairStatus notification without changing the field; ShouldBeEnabled is not
        /// re-announced here.
        /// </summary>
        public void RefreshPairStatus()
        {
            OnPropertyChanged(() => PairStatus);
        }

        /// <summary>
        /// Always true, so the command is executable for any parameter, including null.
        /// </summary>
        private bool CanPairUnpairClientAndConsole(Guid? arg)
        {
            return true;
        }

        /// <summary>
        /// The view client id comes from the command parameter; a null parameter sets
        /// PairedViewClientId to null.
        /// </summary>
        private void PairUnpairClientAndConsole(Guid? viewClientId)
        {
            getSelectedViewClientIdFunc();
            if (PairStatus == ConsolePairMode.PairedWithOtherViewClient)
            {
                // The id is assigned inside the dialog callback, so it changes only after the user
                // answers.
                CommonDialogHelpers.ShowConfirmationDialog("Pair with already paired console?",
                    "The console you selected for pairing is already paired with another View client.",
                    "Do you want to pair to this console?",
                    result =>
                    {
                        // A null result (dialog dismissed) or false leaves the current pairing
                        // unchanged.
                        if (result.HasValue && result.Value)
                        {
                            PairedViewClientId = viewClientId;
                        }
                    });
            }
            else
            {
                PairedViewClientId = viewClientId;
            }
        }
    }
}
