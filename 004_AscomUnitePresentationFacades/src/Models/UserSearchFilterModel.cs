/*
 * Carries the criteria of a user search: a server endpoint, lists of organization, module,
 * device-type and competence-title ids, and flags for device capabilities and functional phones.
 * The field-backed properties raise a change notification on every set, even when the value is
 * unchanged. Converter, IncludeFunctionalPhones, IncludeFunctionalPhonesInDeviceAddresses and
 * AssignmentRestrictions are auto-properties and raise none, so bindings see changes to them only
 * when they read again.
 */
using System.Collections.Generic;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Models
{
	public class UserSearchFilterModel : NotificationModel
	{
		/// <summary>
		/// The converter kind uses the search filter data contract's own ConverterKind type, not a
		/// model type.
		/// </summary>
		public UserSearchFilterDataContract.ConverterKind Converter { get; set; }
		public bool IncludeFunctionalPhones { get; set; }
		ServerEndpointModel serverEndpoint;
		public ServerEndpointModel ServerEndpoint
		{
			get { return serverEndpoint; }
			set
			{
				serverEndpoint = value;
				OnPropertyChanged(() => ServerEndpoint);
			}
		}
		/// <summary>
		/// The id lists are stored by reference; changing a list's contents after assignment raises
		/// no notification here.
		/// </summary>
		IEnumerable<int> organizationIds;
		public IEnumerable<int> OrganizationIds
		{
			get { return organizationIds; }
			set
			{
				organizationIds = value;
				OnPropertyChanged(() => OrganizationIds);
			}
		}
		/// <summary>
		/// Kept as a separate flag beside OrganizationIds; this class does not tie the two
		/// together.
		/// </summary>
		bool noOrganization;
		public bool NoOrganization
		{
			get { return noOrganization; }
			set
			{
				noOrganization = value;
				OnPropertyChanged(() => NoOrganization);
			}
		}
		int mainDeviceModuleCategoryId;
		public int MainDeviceModuleCategoryId
		{
			get { return mainDeviceModuleCategoryId; }
			set
			{
				mainDeviceModuleCategoryId = value;
				OnPropertyChanged(() => MainDeviceModuleCategoryId);
			}
		}
		bool multicastCapableMainDevice;
		public bool MulticastCapableMainDevice
		{
			get { return multicastCapableMainDevice; }
			set
			{
				multicastCapableMainDevice = value;
				OnPropertyChanged(() => MulticastCapableMainDevice);
			}
		}
		bool messageCapableMainDevice;
		public bool MessageCapableMainDevice
		{
			get { return messageCapableMainDevice; }
			set
			{
				messageCapableMainDevice = value;
				OnPropertyChanged(() => MessageCapableMainDevice);
			}
		}
		IEnumerable<int> memberOfModuleIds;
		public IEnumerable<int> MemberOfModuleIds
		{
			get { return memberOfModuleIds; }
			set
			{
				memberOfModuleIds = value;
				OnPropertyChanged(() => MemberOfModuleIds);
			}
		}
		IEnumerable<int> deviceTypeWithCategoryIds;
		public IEnumerable<int> DeviceTypeWithCategoryIds
		{
			get { return deviceTypeWithCategoryIds; }
			set
			{
				deviceTypeWithCategoryIds = value;
				OnPropertyChanged(() => DeviceTypeWithCategoryIds);
			}
		}
		IEnumerable<int> competenceTitleIds;
		public IEnumerable<int> CompetenceTitleIds
		{
			get { return competenceTitleIds; }
			set
			{
				competenceTitleIds = value;
				OnPropertyChanged(() => CompetenceTitleIds);
			}
		}
		public bool IncludeFunctionalPhonesInDeviceAddresses { get; set; }

		/// <summary>
		/// Kept on the screen's filter only; the filter data contract has no field for it.
		/// </summary>
		public UserAssignmentRestrictionKindsFilterModel AssignmentRestrictions { get; set; }
	}
}
