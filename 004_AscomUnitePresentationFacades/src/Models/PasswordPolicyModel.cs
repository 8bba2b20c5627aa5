/*
 * Holds a password policy as a model built on ValidationObject: minimum length, required character
 * classes, repetition and sequence rules, and user blocking settings. Only the minimum length is
 * validated. Its setter stores the value, runs Validate, and skips the change notification when
 * Validate returns true. The DisableTriggerPropertyChanged flag lets a caller assign many values
 * silently and then call ForceUpdate to raise notifications for the eight rule properties in one
 * go.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Imported types

    using System;

    #endregion

    #region Public types

    public class PasswordPolicyModel : ValidationObject {
        #region Public constructors

        public PasswordPolicyModel() {
            // Registers an empty error list under the key "MinimumTotalLength", the property
            // Validate reports against, before any value is set.
            ValidationErrors.Add(nameof(MinimumTotalLength), new System.Collections.ObjectModel.ObservableCollection<string>());
        }

        #endregion

        #region Public properties

        public int Id {
            get => id;
            set {
                if (value == id)
                    return;

                id = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => Id);
            }
        }

        public byte[] TimestampValue {
            get => Timestamp;
            // The == on byte arrays compares references, so assigning a new array with the same
            // bytes still counts as a change.
            set {
                if (value == Timestamp)
                    return;

                Timestamp = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => Timestamp);
            }
        }

        public int MinimumTotalLength {
            get => minimumTotalLength;
            set {
                if (minimumTotalLength == value)
                    return;

                // The value is stored before Validate runs, so it is kept whatever Validate
                // returns. For example, setting 0 stores 0 and Validate tests 0 < 1, which holds;
                // setting 8 tests 8 < 1, which does not. When Validate returns true, or
                // notifications are disabled, OnPropertyChanged is skipped.
                minimumTotalLength = value;

                if (Validate() || DisableTriggerPropertyChanged)
                    return;

                OnPropertyChanged(() => MinimumTotalLength);
            }
        }

        public bool LowerCaseCharactersRequired {
            get => lowerCaseCharactersRequired;
            set {
                if (value.Equals(lowerCaseCharactersRequired))
                    return;

                lowerCaseCharactersRequired = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => LowerCaseCharactersRequired);
            }
        }

        public bool UpperCaseCharactersRequired {
            get => upperCaseCharactersRequired;
            set {
                if (value.Equals(upperCaseCharactersRequired))
                    return;

                upperCaseCharactersRequired = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => UpperCaseCharactersRequired);
            }
        }

        public bool NumericCharactersRequired {
            get => numericCharactersRequired;
            set {
                if (value.Equals(numericCharactersRequired))
                    return;

                numericCharactersRequired = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => NumericCharactersRequired);
            }
        }

        public bool SpecialCharactersRequired {
            get => specialCharactersRequired;
            set {
                if (value.Equals(specialCharactersRequired))
                    return;

                specialCharactersRequired = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => SpecialCharactersRequired);
            }
        }

        public bool RepeatedCharactersAllowed {
            get => repeatedCharactersAllowed;
            set {
                if (value.Equals(repeatedCharactersAllowed))
                    return;

                repeatedCharactersAllowed = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => RepeatedCharactersAllowed);
            }
        }

        public bool SequentialCharactersAllowed {
            get => sequentialCharactersAllowed;
            set {
                if (value.Equals(sequentialCharactersAllowed))
                    return;

                sequentialCharactersAllowed = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => SequentialCharactersAllowed);
            }
        }

        public bool UserBlockingActivated {
            get => userBlockingActivated;
            set {
                if (value.Equals(userBlockingActivated))
                    return;

                userBlockingActivated = value;

                if (!DisableTriggerPropertyChanged)
                    OnPropertyChanged(() => UserBlockingActivated);
            }
        }

        /// <summary>
        /// FailedLoginLimit and BlockingPeriod are plain auto-properties: they raise no
        /// notification and ForceUpdate does not cover them.
        /// </summary>
        public int FailedLoginLimit { get; set; }

        public TimeSpan BlockingPeriod { get; set; }

        /// <summary>
        /// While this is true, the Id, TimestampValue and rule setters still compare and store
        /// values but skip OnPropertyChanged; MinimumTotalLength still runs Validate first.
        /// </summary>
        public bool DisableTriggerPropertyChanged { get; set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Raises notifications for the eight rule properties whatever
        /// DisableTriggerPropertyChanged is set to. It leaves out Id and TimestampValue and does
        /// not run Validate.
        /// </summary>
        public void ForceUpdate() {
            OnPropertyChanged(() => MinimumTotalLength);
            OnPropertyChanged(() => LowerCaseCharactersRequired);
            OnPropertyChanged(() => UpperCaseCharactersRequired);
            OnPropertyChanged(() => NumericCharactersRequired);
            OnPropertyChanged(() => SpecialCharactersRequired);
            OnPropertyChanged(() => RepeatedCharactersAllowed);
            OnPropertyChanged(() => SequentialCharactersAllowed);
            OnPropertyChanged(() => UserBlockingActivated);
        }

        #endregion

        #region Non-public methods

        /// <summary>
        /// Passes ValidateCondition three things: a test that holds when the minimum length is
        /// below 1, the property to attach the message to, and the message itself.
        /// </summary>
        private bool Validate() => ValidateCondition(() => this.minimumTotalLength < 1, () => MinimumTotalLength, "Minimum length must be at least 1.");

        #endregion

        #region Non-public fields

        private int id;

        private bool lowerCaseCharactersRequired;

        private bool upperCaseCharactersRequired;

        private bool numericCharactersRequired;

        private bool specialCharactersRequired;

        private bool repeatedCharactersAllowed;

        private bool sequentialCharactersAllowed;

        private bool userBlockingActivated;

        private int failedLoginLimit;

        private TimeSpan blockingPeriod;

        /// <summary>
        /// Defaults to 8, and this default is not passed through Validate when the object is built.
        /// </summary>
        private int minimumTotalLength = 8;

        #endregion
    }

    #endregion
}
