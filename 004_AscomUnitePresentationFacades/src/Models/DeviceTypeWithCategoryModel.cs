/*
 * Binds a device type paired with a category: the integer id, the name, the wrapped
 * DeviceTypeModel, the category, the sharing state and an informational flag. DisplayName combines
 * the name with the category's module name. The Name and Category setters also notify DisplayName,
 * and the ShareKind setter keeps IsShared in step.
 */
using System.Linq.Expressions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class DeviceTypeWithCategoryModel : TimestampModel
    {
        private int id;
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
                OnPropertyChanged(() => DisplayName);
            }
        }

        public string DisplayName
        {
            get
            {
                // Missing parts become empty strings, so the separator always appears. Example:
                // name "X" with no category gives "X - ", and a null name with module "M" gives "
                // - M".
                return string.Format("{0} - {1}", name.IsNullOrEmpty() ? string.Empty : name,
                    category != null && category.Module != null ? category.Module.Name : string.Empty);
            }
        }

        private DeviceTypeModel deviceType;
        public DeviceTypeModel DeviceType
        {
            get
            {
                return deviceType;
            }
            set
            {
                deviceType = value;
                OnPropertyChanged(() => DeviceType);
            }
        }

        private CategoryModel category;
        public CategoryModel Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
                OnPropertyChanged(() => Category);
                OnPropertyChanged(() => DisplayName);
            }
        }

        private bool isShared;
        public bool IsShared
        {
            get
            {
                return isShared;
            }
            set
            {
                isShared = value;
                OnPropertyChanged(() => IsShared);
            }
        }

        private DeviceShareKindModel shareKind;
        public DeviceShareKindModel ShareKind
        {
            get
            {
                return shareKind;
            }
            set
            {
                shareKind = value;
                // Goes through the IsShared property, so it raises its own notification. IsShared
                // becomes true for any kind other than None and follows every ShareKind change.
                IsShared = shareKind != DeviceShareKindModel.None;
                OnPropertyChanged(() => ShareKind);
            }
        }

        private bool isInformational;
        public bool IsInformational
        {
            get
            {
                return isInformational;
            }
            set
            {
                isInformational = value;
                OnPropertyChanged(() => IsInformational);
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, false until set.
        /// </summary>
        public bool HasDeviceAddresses { get; set; }
    }
}
