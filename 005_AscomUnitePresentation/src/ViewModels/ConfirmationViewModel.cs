/*
 * Holds the text, buttons, check box state and outcome of a confirmation dialog shown through
 * Prism's interaction-request notification. It raises its own PropertyChanged, naming each
 * property from a lambda such as () => this.Result. Result and DialogDefaultButton notify only
 * when their value changes, while the text and visibility setters notify on every set. Callback
 * and ResourceString are plain properties with no notification.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Prism;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.ViewModels
{
    public class ConfirmationViewModel : Notification, INotifyPropertyChanged
    {
        /// <summary>
        /// Several names share a value: Cancel and No are 0, while Ok, Continue and Yes are 1, so a
        /// stored value cannot tell Yes from Ok. An unset DialogDefaultButton is Cancel, the enum's
        /// zero.
        /// </summary>
        public enum DefaultButton
        {
            Cancel,
            Ok,
            No = Cancel,
            Continue = Ok,
            Yes = Ok
        }

        #region Constructors

        /// <summary>
        /// Starts Statement and Question as empty strings rather than null; the other constructor
        /// stores whatever it is given, null included.
        /// </summary>
        public ConfirmationViewModel()
        {
            this.statement = string.Empty;
            this.question = string.Empty;
        }

        public ConfirmationViewModel(string statement, string question)
        {
            this.statement = statement;
            this.question = question;
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Because aliases share values, switching from Ok to Yes counts as no change and raises
        /// nothing.
        /// </summary>
        public DefaultButton DialogDefaultButton
        {
            get => this.dialogDefaultButton;
            set
            {
                if (value == this.dialogDefaultButton)
                {
                    return;
                }

                this.dialogDefaultButton = value;
                this.OnPropertyChanged(() => this.DialogDefaultButton);
            }
        }

        /// <summary>
        /// Null means no answer yet; setting the same value, null included, raises no notification.
        /// </summary>
        public bool? Result
        {
            get => this.result;
            set
            {
                if (value == this.result)
                {
                    return;
                }

                this.result = value;
                this.OnPropertyChanged(() => this.Result);
            }
        }

        public string Statement
        {
            get => this.statement;
            set
            {
                this.statement = value;
                this.OnPropertyChanged(() => this.Statement);
            }
        }

        public string Question
        {
            get => this.question;
            set
            {
                this.question = value;
                this.OnPropertyChanged(() => this.Question);
            }
        }

        public bool IconIsVisible
        {
            get => this.iconIsVisible;
            set
            {
                this.iconIsVisible = value;
                this.OnPropertyChanged(() => this.IconIsVisible);
            }
        }

        public bool CheckBoxOptionsIsVisible
        {
            get => this.checkBoxOptionsIsVisible;
            set
            {
                this.checkBoxOptionsIsVisible = value;
                this.OnPropertyChanged(() => this.CheckBoxOptionsIsVisible);
            }
        }

        public string AbortButtonText
        {
            get => this.abortButtonText;
            set
            {
                this.abortButtonText = value;
                this.OnPropertyChanged(() => this.AbortButtonText);
            }
        }

        public string ConfirmButtonText
        {
            get => this.confirmButtonText;
            set
            {
                this.confirmButtonText = value;
                this.OnPropertyChanged(() => this.ConfirmButtonText);
            }
        }

        public string CheckBoxQuestion
        {
            get => this.checkBoxQuestion;
            set
            {
                this.checkBoxQuestion = value;
                this.OnPropertyChanged(() => this.CheckBoxQuestion);
            }
        }

        public bool CheckBoxIsChecked
        {
            get => this.checkBoxIsChecked;
            set
            {
                this.checkBoxIsChecked = value;
                this.OnPropertyChanged(() => this.CheckBoxIsChecked);
            }
        }

        /// <summary>
        /// Turns the property lambda into its name through Prism's PropertySupport, so the lambda
        /// must be a property access on this object. Invoke runs only when a handler is attached.
        /// </summary>
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        void OnPropertyChanged<T>(Expression<Func<T>> lambda)
        {
            string propertyName = PropertySupport.ExtractPropertyName(lambda);

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool? result;

        private string statement;

        private string question;

        private string confirmButtonText;

        private string abortButtonText;

        private string checkBoxQuestion;

        private bool iconIsVisible;

        private bool checkBoxOptionsIsVisible;

        private bool checkBoxIsChecked;

        private DefaultButton dialogDefaultButton;

        public Action<bool?> Callback { get; set; }
        public string ResourceString { get; set; }
    }
}
