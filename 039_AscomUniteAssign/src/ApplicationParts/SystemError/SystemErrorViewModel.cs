/*
 * Bindable holder for an error message and its tooltip text. Each setter stores the value and
 * raises PropertyChanged even when the value is unchanged.
 */
using Prism.Mvvm;
namespace Ascom.Unite.Assign.ApplicationParts.SystemError
{
    public class SystemErrorViewModel : BindableBase
    {
        private string errorMessage;

        private string toolTipError;
        public SystemErrorViewModel()
        {
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                // The lambda form lets the base class take the property name from the expression
                // instead of a string.
                OnPropertyChanged(() => ErrorMessage);
            }
        }

        public string ToolTipError
        {
            get { return toolTipError; }
            set
            {
                toolTipError = value;
                OnPropertyChanged(()=> ToolTipError);
            }
        }
    }
}
