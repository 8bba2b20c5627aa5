/*
 * Extends the Prism interaction Notification with a nullable boolean Result and a resource string.
 * Only Result raises PropertyChanged, and only when its value actually changes.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Common.ViewModels
{
    public class CustomInformationViewModel : Notification, INotifyPropertyChanged
    {
        #region Private Fields
        private bool? result;
        #endregion
        #region Public Properties

        public bool? Result
        {
            get => result;
            set
            {
                // Compares nullable booleans, so any move between null, true and false counts as a
                // change, while assigning the current value again raises nothing.
                if (result != value)
                {
                    result = value;
                    OnPropertyChanged(() => Result);
                }
            }
        }
        /// <summary>
        /// Auto-property, so changing it raises no PropertyChanged.
        /// </summary>
        public string ResourceString { get; set; }
        #endregion
        #region Properties: public INotifyPropertyChanged members

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Helpers: public INotifyPropertyChanged members
        private void OnPropertyChanged<T>(Expression<System.Func<T>> lambda)
        {
            // Reads the property name from the lambda; for example, () => Result yields "Result".
            var propertyName = PropertySupport.ExtractPropertyName(lambda);

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
