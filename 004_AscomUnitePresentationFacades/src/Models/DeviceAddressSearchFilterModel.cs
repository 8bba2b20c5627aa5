/*
 * Criteria for a device address search: the server endpoint, organization ids, module ids,
 * device-type-with-category ids and address kinds, plus a ConverterKind choice and two boolean
 * options. Only the endpoint, organization, device type and kind setters raise change
 * notification. The other members are plain auto-properties that start at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class DeviceAddressSearchFilterModel : NotificationModel
    {
        private ServerEndpointModel serverEndpoint;
        public ServerEndpointModel ServerEndpoint
        {
            get { return serverEndpoint; }
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

        private IEnumerable<int> organizationIds;
        public IEnumerable<int> OrganizationIds
        {
            get
            {
                return organizationIds;
            }
            set
            {
                organizationIds = value;
                OnPropertyChanged(() => OrganizationIds);
            }
        }

        /// <summary>
        /// Plain auto-property, so changing it raises no notification, unlike its neighbours. It is
        /// null until set.
        /// </summary>
        public IEnumerable<int> MemberOfModuleIds { get; set; }
        
        private IEnumerable<int> deviceTypeWithCategoryIds;
        public IEnumerable<int> DeviceTypeWithCategoryIds
        {
            get
            {
                return deviceTypeWithCategoryIds;
            }
            set
            {
                deviceTypeWithCategoryIds = value;
                OnPropertyChanged(() => DeviceTypeWithCategoryIds);
            }
        }

        private IEnumerable<DeviceAddressKindModel> deviceAddressKinds;
        public IEnumerable<DeviceAddressKindModel> DeviceAddressKinds
        {
            get
            {
                return deviceAddressKinds;
            }
            set
            {
                deviceAddressKinds = value;
                OnPropertyChanged(() => DeviceAddressKinds);
            }
        }

        /// <summary>
        /// Defaults to Normal, the zero value, when not set.
        /// </summary>
        public ConverterKind Converter { get; set; }

        /// <summary>
        /// FunctionalAndPhysical and Pager are aliases that share Normal's value, so all three
        /// compare equal. A switch cannot give them separate cases, and only four distinct values
        /// exist. Calling ToString on that value may return any of the three names.
        /// </summary>
        public enum ConverterKind
        {
            Normal,
            IdAndNumberAddressOnly,
            WithoutUserImage,
            Small,

            /// <summary>
            /// Names callers use for a search that needs the full device addresses.
            /// </summary>
            FunctionalAndPhysical = Normal,
            Pager = Normal
        }

        /// <summary>
        /// Both flags default to false and raise no change notification.
        /// </summary>
        public bool IncludePersonalDevicesWhenFilteringByOrganization { get; set; }
        public bool ExcludeUnusedDevicesWhenNotFilteringByOrganization { get; set; }

		#region Constructors

        public DeviceAddressSearchFilterModel()
        {
        }

        #endregion Constructors
    }
}
