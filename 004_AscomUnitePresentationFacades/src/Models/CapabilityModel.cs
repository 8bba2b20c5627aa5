/*
 * Groups a module's capability information into four bindable parts: Unite and IP-DECT capability
 * models, module information and module API details. Each setter stores the part and raises a
 * change notification for it, without comparing to the current value.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// CapabilityModel is the model used to read information about Module versions and
    /// supported Features. Represent old DTO ModuleCapabilityV1.
    /// </summary>
    public class CapabilityModel : NotificationModel
    {

        #region Properties

        private UniteCapabilityModel unite;
        /// <summary>
        /// Replacing a part notifies here; edits made inside a part do not pass through this
        /// setter.
        /// </summary>
        public UniteCapabilityModel Unite
        {
            get
            {
                return unite;
            }
            set
            {
                unite = value;
                OnPropertyChanged(() => Unite);
            }
        }

        private IpDectCapabilityModel ipDect;
        public IpDectCapabilityModel IpDect
        {
            get
            {
                return ipDect;
            }
            set
            {
                ipDect = value;
                OnPropertyChanged(() => IpDect);
            }
        }

        private ModuleInformationModel moduleInformation;
        public ModuleInformationModel ModuleInformation
        {
            get
            {
                return moduleInformation;
            }
            set
            {
                moduleInformation = value;
                OnPropertyChanged(() => ModuleInformation);
            }
        }

        /// <summary>
        /// Api stays null until assigned; the getter returns the field as is.
        /// </summary>
        private ModuleApiModel api;
        public ModuleApiModel Api
        {
            get
            {
                return api;
            }
            set
            {
                api = value;
                OnPropertyChanged(() => Api);
            }
        }

        #endregion
    }
}
