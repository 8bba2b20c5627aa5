
namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    ///     Part of a <see cref="ActiveDirectoryGroupModel"/> to choose a new extra device of module.
    /// </summary>
    public class ActiveDirectoryGroupExtraDeviceModel : NotificationModel
    {
        private int id;
        private CallIdAttributeContainerModel callIdAttributeContainer;
        private DeviceTypeWithCategoryModel deviceTypeWithCategory;
        private bool extraNumberCollidesWithMainDevice;
        private bool extraNumberNotSameModuleAsMainDevice;

        /// <summary>
        ///     Gets or sets the id.
        /// </summary>
        /// <value>
        ///     The id.
        /// </value>
        public int Id
        {
            get { return id; }
            set
            {
                // Skipping equal values keeps bindings from being notified when nothing changed.
                if (value == id)
                {
                    return;
                }

                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        ///     Gets or sets the call id attribute container.
        /// </summary>
        /// <value>
        ///     The call id attribute container.
        /// </value>
        public CallIdAttributeContainerModel CallIdAttributeContainer
        {
            get { return callIdAttributeContainer; }
            set
            {
                // This uses the == operator, so whether two containers count as equal depends on
                // that type's operator. An unchanged instance raises no notification.
                if (value == callIdAttributeContainer)
                {
                    return;
                }

                callIdAttributeContainer = value;
                OnPropertyChanged(() => CallIdAttributeContainer);
            }
        }

        /// <summary>
        /// Gets or sets the device type.
        /// </summary>
        /// <value>
        /// The device type.
        /// </value>
        public DeviceTypeWithCategoryModel DeviceTypeWithCategory
        {
            get { return deviceTypeWithCategory; }
            set
            {
                // The static Equals accepts null on either side, so clearing an already null
                // device type does nothing.
                if (Equals(value, deviceTypeWithCategory))
                {
                    return;
                }

                deviceTypeWithCategory = value;
                OnPropertyChanged(() => DeviceTypeWithCategory);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [extra number collides with main device].
        /// </summary>
        /// <value>
        /// <c>true</c> if [extra number collides with main device]; otherwise, <c>false</c>.
        /// </value>
        public bool ExtraNumberCollidesWithMainDevice
        {
            get { return extraNumberCollidesWithMainDevice; }
            // The flag properties use SetProperty instead of the explicit equality check used by
            // the other setters.
            set { SetProperty(ref extraNumberCollidesWithMainDevice, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [extra number not the same module as main device].
        /// </summary>
        /// <value>
        /// <c>true</c> if [extra number not the same module as main device]; otherwise, <c>false</c>.
        /// </value>
        public bool ExtraNumberNotSameModuleAsMainDevice
        {
            get { return extraNumberNotSameModuleAsMainDevice; }
            set { SetProperty(ref extraNumberNotSameModuleAsMainDevice, value); }
        }

    }
}
