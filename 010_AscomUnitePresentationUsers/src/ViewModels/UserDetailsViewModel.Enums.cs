namespace Ascom.Unite.Presentation.Users.ViewModels
{
    using System.ComponentModel;

    using Ascom.Unite.Presentation.ServiceFaults;
    using Prism.Mvvm;
    using Prism.Regions;

    /// <summary>
    ///     The view model of UserDetailsView's state and data.
    /// </summary>
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Determines the device type.
        /// </summary>
        public enum DeviceTypeEnum
        {
            /// <summary>
            /// The default device type.
            /// </summary>
            Default = 0,

            /// <summary>
            /// The device is a smart device.
            /// </summary>
            SmartDevice = 1,

            /// <summary>
            /// The device is a smart phone.
            /// </summary>
            SmartPhone = 2,

            /// <summary>
            /// The device is shared with the user extension.
            /// </summary>
            SharedWithUserExtension = 3,

            /// <summary>
            /// The device is shared with the device extension.
            /// </summary>
            SharedWithDeviceExtension = 4,
        }

        /// <summary>
        /// Details view mode.
        /// </summary>
        public enum ModeEnum
        {
            /// <summary>
            /// No site mode.
            /// </summary>
            NoSite = 0,

            /// <summary>
            /// Create normal mode.
            /// </summary>
            CreateNormal = 1,

            /// <summary>
            /// Create unit mode.
            /// </summary>
            CreateUnit = 2,

            /// <summary>
            /// Edit normal mode.
            /// </summary>
            EditNormal = 3,

            /// <summary>
            /// Edit unit mode.
            /// </summary>
            EditUnit = 4,
        }
        /// <summary>
        /// Chooses how predefined access rights are presented. Unknown is 0, so an instance of this
        /// enum that has not been set reads as Unknown rather than as one of the display forms.
        /// </summary>
        public enum PredefinedAccessRightsModeEnum
        {
            Unknown = 0,
            Tab = 1,
            SubTab = 2,
            Popup = 3,
            Inline = 4
        }
        

        /// <summary>
        /// Tells whether a user may use every module or only chosen ones.
        /// </summary>
        public enum UserModuleAuthorizationKindEnum
        {
            /// <summary>
            /// AllModules is 0, so a value that has not been set grants all modules rather than an
            /// empty selection.
            /// </summary>
            AllModules = 0,
            /// <summary>
            /// Only this kind makes the chosen set of modules take effect.
            /// </summary>
            SelectedModules = 1,
            AllRights = AllModules,
            SpecifiedModules = SelectedModules,
            MultipleModules = SelectedModules,
        }
    }
}
