using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Silverlight.ViewModels
{
    /// <summary>
    /// Text of a system error and the details shown as its tooltip.
    /// </summary>
    public class ErrorMessageViewModel : BindableBase
    {
        private string errorMessage;
        private string toolTipError;

        public string ErrorMessage
        {
            get => this.errorMessage;
            set => this.SetProperty(ref this.errorMessage, value);
        }

        public string ToolTipError
        {
            get => this.toolTipError;
            set => this.SetProperty(ref this.toolTipError, value);
        }
    }
}
