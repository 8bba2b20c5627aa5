/*
 * Links a device type to its category and share kind as a bindable model mappable from
 * DeviceTypeWithCategorySmallContract. Every setter goes through SetProperty, and there is no
 * validation.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class DeviceTypeWithCategorySmallNewModel : NotificationModel, IMapFrom<DeviceTypeWithCategorySmallContract>
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        private GuidNameModel deviceType;
        /// <summary>
        /// The device type is a GuidNameModel, while this model's own Id is an int, so the two
        /// identifiers differ in kind.
        /// </summary>
        public GuidNameModel DeviceType
        {
            get { return deviceType; }
            set { SetProperty(ref deviceType, value); }
        }

        private CategorySmallNewModel category;
        /// <summary>
        /// The category is the small model carrying only an id and a service name.
        /// </summary>
        public CategorySmallNewModel Category
        {
            get { return category; }
            set { SetProperty(ref category, value); }
        }

        private DeviceShareKindModel shareKind;
        public DeviceShareKindModel ShareKind
        {
            get { return shareKind; }
            set { SetProperty(ref shareKind, value); }
        }
    }
}
