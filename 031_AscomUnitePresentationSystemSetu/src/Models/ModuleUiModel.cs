/*
 * Wraps a module for display and adds UI-only state. It derives the host name and state image from
 * base properties, flags a module that stays in the Querying state too long, and reports its
 * position in a list through delegates supplied from outside. One PropertyChanged handler set in
 * the constructor links base-property changes to derived notifications and to the querying timer.
 * The nested OperatingModeWrapper turns each OperatingModeEnum value into a numeric key and a
 * localized description.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class ModuleUiModel : ModuleModel, IKnowMyPosition<ModuleUiModel>, IKnowMyIndex
    {
        /// <summary>
        /// Converted to milliseconds when the timer is armed: 70 * 1000 = 70000.
        /// </summary>
        private const int QueryingTimeoutSeconds = 70;

        /// <summary>
        /// A one-shot timer that is created disarmed, with an infinite due time and period, and is
        /// armed only when State becomes Querying.
        /// </summary>
        private readonly Timer queryingTimer;

        private ModuleSynchronizationModel moduleSynchronization;
        private bool stuckInQuerying;
        private bool shouldHavePrefixBecauseOtherModulesHavePrefix;
        private IReadOnlyCollection<OperatingModeWrapper> operatingModes;

        public ModuleUiModel()
        {
            // System.Threading.Timer calls back on a thread-pool thread, so setting
            // StuckInQuerying is handed to Dispatcher.BeginInvoke rather than done on the timer
            // thread.
            queryingTimer = new Timer(_ => Dispatcher.BeginInvoke(() => StuckInQuerying = true), null, Timeout.Infinite, Timeout.Infinite);

            PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(Name))
                {
                    // TempName is overwritten with Name each time Name's change is raised. Writing
                    // TempName alone neither changes Name nor raises a notification.
                    TempName = Name;
                }

                if (args.PropertyName == nameof(Uri))
                {
                    // Host is derived from Uri, so its binding has to be refreshed whenever Uri
                    // changes.
                    OnPropertyChanged(() => Host);
                }

                if (args.PropertyName == nameof(State))
                {
                    this.OnPropertyChanged(nameof(StateImage));

                    // Entering Querying restarts the 70-second countdown from zero, even on a
                    // repeated Querying notification. For example, if State becomes Querying at
                    // t=0 and is still Querying at 70 s, StuckInQuerying becomes true. If it
                    // changes at 30 s, the timer is stopped and the flag stays false.
                    if (State == ModuleStateKind.Querying)
                    {
                        queryingTimer.Change(QueryingTimeoutSeconds * 1000, Timeout.Infinite);
                    }
                    else
                    {
                        queryingTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        StuckInQuerying = false;
                    }
                }
            };
        }

        /// <summary>
        /// Embedded modules show no host. Any other kind reads the host part of Uri, so Uri must be
        /// non-null for them.
        /// </summary>
        public string Host => Kind == ModuleKind.Embedded ? string.Empty : Uri.Host;
        public Uri StateImage => ModuleStateImageUri.Get(State);

        public ModuleSynchronizationModel ModuleSynchronization
        {
            get => moduleSynchronization;
            set
            {
                moduleSynchronization = value;
                OnPropertyChanged(() => ModuleSynchronization);
            }
        }

        /// <summary>
        /// These collections are get-only and created once, so bindings keep referring to the same
        /// instances while items change.
        /// </summary>
        public ObservableCollection<ModuleSynchronizationKindModel> CompletedModuleSynchronizations { get; } = new();
        public ObservableCollection<ModuleFaultModel> ModuleFaults { get; } = new();

        public List<string> ModuleRoles { get; } = new();

        public IReadOnlyCollection<OperatingModeWrapper> OperatingModes
        {
            get
            {
                // Built lazily, and rebuilt if the cached list is null or empty. Enum.GetValues
                // returns values sorted by number, so the list holds Forwarding (1), Server (2)
                // and ServerAdvanced (3). Once the list is filled it is reused on later reads.
                if (operatingModes == null || !operatingModes.Any())
                {
                    operatingModes = ((OperatingModeEnum[])Enum.GetValues(typeof(OperatingModeEnum))).Select(om => new OperatingModeWrapper(om)).ToList().AsReadOnly();
                }

                return operatingModes;
            }
        }

        /// <summary>
        /// The index is not stored. It comes from the IndexMethod delegate the owner assigns, and
        /// is -1 when no delegate is set, so IsFirst is then false.
        /// </summary>
        public int MyIndex => ((IKnowMyPosition<ModuleUiModel>)this).IndexMethod?.Invoke(this) ?? -1;
        Func<ModuleUiModel, bool> IKnowMyPosition<ModuleUiModel>.IsLastMethod { get; set; }
        Func<ModuleUiModel, int> IKnowMyPosition<ModuleUiModel>.IndexMethod { get; set; }

        public bool IsFirst => MyIndex == 0;
        /// <summary>
        /// With no IsLastMethod assigned, the module counts as last.
        /// </summary>
        public bool IsLast => ((IKnowMyPosition<ModuleUiModel>)this).IsLastMethod == null || ((IKnowMyPosition<ModuleUiModel>)this).IsLastMethod(this);

        public bool StuckInQuerying
        {
            get => stuckInQuerying;
            set
            {
                stuckInQuerying = value;
                OnPropertyChanged(() => StuckInQuerying);
            }
        }

        /// <summary>
        /// The list owner must call this after reordering, since MyIndex, IsFirst and IsLast have
        /// no backing fields that would raise notifications themselves.
        /// </summary>
        void IKnowMyIndex.RaiseIndexChanged()
        {
            OnPropertyChanged(() => MyIndex);

            // Since these depend on MyIndex they need be updated as well
            OnPropertyChanged(() => IsFirst);
            OnPropertyChanged(() => IsLast);
        }

        public string TempName { get; set; }
        public bool HasPrefixSet => !string.IsNullOrEmpty(Prefix);

        public bool ShouldHavePrefixBecauseOtherModulesHavePrefix
        {
            // True only when the flag is set and Prefix is null or empty. Both values are read on
            // each access, so setting a Prefix makes this false without changing the stored flag.
            get => shouldHavePrefixBecauseOtherModulesHavePrefix && !HasPrefixSet;
            set
            {
                shouldHavePrefixBecauseOtherModulesHavePrefix = value;
                OnPropertyChanged(() => ShouldHavePrefixBecauseOtherModulesHavePrefix);
            }
        }

        public class OperatingModeWrapper
        {
            private readonly OperatingModeEnum mode;
            /// <summary>
            /// Each wrapper creates its own ResourceManager for the named resource set in the
            /// executing assembly.
            /// </summary>
            private readonly ResourceManager resourceManager = new("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
            private string description;

            public OperatingModeWrapper(OperatingModeEnum mode)
            {
                this.mode = mode;
            }

            /// <summary>
            /// The enum's underlying number, 1 to 3 for the defined values.
            /// </summary>
            public int Key => (int)mode;

            public string Description
            {
                get
                {
                    // The description is cached after the first non-empty lookup. An empty result
                    // is looked up again on the next read.
                    if (string.IsNullOrEmpty(description))
                    {
                        switch (mode)
                        {
                            case OperatingModeEnum.Server:
                                description = resourceManager.GetStringSafe(nameof(SystemSetup.Resources.LocalizationResource.ModulesViewModel_OperatingMode_Server));
                                break;

                            case OperatingModeEnum.ServerAdvanced:
                                description = resourceManager.GetStringSafe(nameof(SystemSetup.Resources.LocalizationResource.ModulesViewModel_OperatingMode_ServerAdvanced));
                                break;

                            case OperatingModeEnum.Forwarding:
                                description = resourceManager.GetStringSafe(nameof(SystemSetup.Resources.LocalizationResource.ModulesViewModel_OperatingMode_Forwarding));
                                break;

                            default:
                                // Reached for any value outside the three members, such as 0 cast
                                // to OperatingModeEnum.
                                throw new NotSupportedException("The supplied enum value is not supported.");
                        }
                    }

                    return description;
                }
            }
        }

        public enum OperatingModeEnum
        {
            /// <summary>
            /// Numbering starts at 1, so the default value 0 is not a member, and its Description
            /// would throw.
            /// </summary>
            Forwarding = 1,
            Server = 2,
            ServerAdvanced = 3,
        }
    }
}
