/*
 * Holds the text, icon and outcome of a one-button information dialog used as a Prism
 * interaction-request notification. It can be built from separate values or copied from a
 * ModalDialogContext. It raises its own PropertyChanged, named from a property lambda.
 * FeedbackType is derived from IconType on each read, and MaxWidth starts at 300.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Ascom.Unite.Presentation.Controls.Models;
using Ascom.Unite.Presentation.Facades;
using Prism;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.ViewModels
{
    public class InformationViewModel : Notification, INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// Chains to the four-argument constructor with empty texts and no icon, so IsImportant
        /// also ends up true.
        /// </summary>
        public InformationViewModel()
            : this(string.Empty, string.Empty, string.Empty, ModalDialogIconType.None)
        {
        }

        /// <summary>
        /// Field initializers run before any constructor body, so all three constructors start with
        /// 300 here.
        /// </summary>
        private int maxWidth = 300;

        public InformationViewModel(
            string confirmButtonText,
            string statement,
            string title,
            ModalDialogIconType iconType)
        {
            this.ConfirmButtonText = confirmButtonText;
            this.Statement = statement;
            this.Title = title;
            this.IconType = iconType;
            // Values built from separate arguments are always important; only the
            // ModalDialogContext constructor can make one that is not.
            this.IsImportant = true;
        }

        /// <summary>
        /// Copies the five values once, so later changes to the context are not seen. A null
        /// context throws NullReferenceException on the first line.
        /// </summary>
        public InformationViewModel(ModalDialogContext modalDialogContext)
        {
            this.ConfirmButtonText = modalDialogContext.ConfirmButtonText; 
            this.Statement = modalDialogContext.Statement;
            this.Title = modalDialogContext.Title;
            this.IconType = modalDialogContext.IconType;
            this.IsImportant = modalDialogContext.IsImportant;
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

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

        public string ConfirmButtonText
        {
            get => this.confirmButtonText;
            set
            {
                this.confirmButtonText = value;
                this.OnPropertyChanged(() => this.ConfirmButtonText);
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

        public ModalDialogIconType IconType
        {
            get => this.iconType;
            set
            {
                this.iconType = value;
                this.OnPropertyChanged(() => this.IconType);
            }
        }

        /// <summary>
        /// Maps each icon kind to the feedback kind of the same name, for example Warning to
        /// Warning; any other value throws ArgumentOutOfRangeException. The IconType setter
        /// notifies only IconType, not this property.
        /// </summary>
        public FeedbackType FeedbackType
        {
            get
            {
                switch (this.IconType)
                {
                    case ModalDialogIconType.None:
                        return FeedbackType.None;
                    case ModalDialogIconType.Warning:
                        return FeedbackType.Warning;
                    case ModalDialogIconType.Information:
                        return FeedbackType.Information;
                    case ModalDialogIconType.Error:
                        return FeedbackType.Error;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public int MaxWidth
        {
            get => this.maxWidth;
            set
            {
                this.maxWidth = value;
                this.OnPropertyChanged(() => this.MaxWidth);
            }
        }

        /// <summary>
        /// A plain auto-property: changing it after construction raises no change notification.
        /// </summary>
        public bool IsImportant { get; set; }

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        void OnPropertyChanged<T>(Expression<Func<T>> lambda)
        {
            string propertyName = PropertySupport.ExtractPropertyName(lambda);

            // Setters called from the constructors run before anyone can subscribe, so they notify
            // nobody.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool? result;

        private string confirmButtonText;

        private string statement;

        private ModalDialogIconType iconType;
        public Action Callback { get; set; }
        public string ResourceString { get; set; }
    }
}
