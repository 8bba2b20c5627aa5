/*
 * Maps the DeviceAddress model to DeviceAddressDataContract at several levels of detail, and
 * copies editable fields from a contract back onto a model. The full variants differ only in which
 * converter they call for nested objects. Convert uses the plain ones. ConvertWithoutUserImage
 * swaps in ConvertWithoutDeviceAddressOrImage for User and CurrentUser, and ConvertWithoutImages
 * also uses ConvertWithoutImage for the device type. ConvertIdAndNumberAddressOnly and
 * ConvertSmall build reduced contracts, and Populate is the only path from contract to model. Kind
 * crosses as a plain numeric cast in both directions, so stored int values and enum members must
 * stay aligned.
 */
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using DeviceAddress = Ascom.Unite.Services.Data.Models.DeviceAddress;
using Organization = Ascom.Unite.Services.Data.Models.Organization;
using System.Linq;
using UserDataContract = Ascom.Unite.Services.DataContracts.UserDataContract;
using User = Ascom.Unite.Services.Data.Models.User;

namespace Ascom.Unite.Services.Data.Converters
{
	/// <summary>
	/// Class DeviceAddressConverter.
	/// </summary>
	internal static class DeviceAddressConverter
	{    
		/// <summary>
		/// Convert a device address to a data contract.
		/// </summary>
		/// <param name="item">The device address.</param>
		/// <returns>The data contract.</returns>
		public static DeviceAddressDataContract Convert(this DeviceAddress item) => new DeviceAddressDataContract
			{
				Id = item.Id,
				Timestamp = item.Timestamp,
				Kind = (DeviceAddressKindDataContract) item.Kind,
				InputNumber = item.InputNumber,
				DeviceId = item.DeviceInformation?.Identifier,
				LocalNumber = item.LocalNumber,
				PublicNumber = item.PublicNumber,
				CellularNumber = item.CellularNumber,
				NumberAddress = item.NumberAddress,
				CallId = item.CallId,
				IsUserMainDeviceAddress = item.IsUserMainDeviceAddress,
				Site = item.Site.Convert(),
				DeviceTypeWithCategory = item.DeviceTypeWithCategory?.Convert(),
				Organization = item.Organization?.ConvertWithoutDeviceAddress(),
				User = item.User?.ConvertWithoutDeviceAddress(),
				CurrentUser = item.CurrentUser?.ConvertWithoutDeviceAddress(),
				Modules = item.Modules?.Select(module => module.Convert()).ToList()
			};

		/// <summary>
		/// Fills just Id, NumberAddress and IsUserMainDeviceAddress, and every other contract
		/// property, Timestamp and Kind included, keeps the contract type's default. A null Site or
		/// User in the result therefore says nothing about the stored address. No navigation
		/// property of item is read, so its related objects need not be loaded.
		/// </summary>
		public static DeviceAddressDataContract ConvertIdAndNumberAddressOnly(this DeviceAddress item) =>
			new DeviceAddressDataContract
			{
				Id = item.Id,
				NumberAddress = item.NumberAddress,
				IsUserMainDeviceAddress = item.IsUserMainDeviceAddress
			};

		/// <summary>
		/// Converts a device address to a data contract, without including the user pictures.
		/// </summary>
		/// <param name="item">The device address.</param>
		/// <returns>The data contract.</returns>
		public static DeviceAddressDataContract ConvertWithoutUserImage(this DeviceAddress item) => new DeviceAddressDataContract
		{
			Id = item.Id,
			Timestamp = item.Timestamp,
			Kind = (DeviceAddressKindDataContract)item.Kind,
			InputNumber = item.InputNumber,
			DeviceId = item.DeviceInformation?.Identifier,
			LocalNumber = item.LocalNumber,
			PublicNumber = item.PublicNumber,
			CellularNumber = item.CellularNumber,
			NumberAddress = item.NumberAddress,
			CallId = item.CallId,
			IsUserMainDeviceAddress = item.IsUserMainDeviceAddress,
			Site = item.Site.Convert(),
			DeviceTypeWithCategory = item.DeviceTypeWithCategory?.Convert(),
			Organization = item.Organization?.ConvertWithoutDeviceAddress(),
			User = item.User?.ConvertWithoutDeviceAddressOrImage(),
			CurrentUser = item.CurrentUser?.ConvertWithoutDeviceAddressOrImage(),
			Modules = item.Modules?.Select(module => module.Convert()).ToList()
		};

		/// <summary>
		/// Converts a device address to a data contract, without including the user and device type images.
		/// </summary>
		/// <param name="item">The device address.</param>
		/// <returns>The data contract.</returns>
		public static DeviceAddressDataContract ConvertWithoutImages(this DeviceAddress item) => new DeviceAddressDataContract
		{
			Id = item.Id,
			Timestamp = item.Timestamp,
			Kind = (DeviceAddressKindDataContract)item.Kind,
			InputNumber = item.InputNumber,
			DeviceId = item.DeviceInformation?.Identifier,
			LocalNumber = item.LocalNumber,
			PublicNumber = item.PublicNumber,
			CellularNumber = item.CellularNumber,
			NumberAddress = item.NumberAddress,
			CallId = item.CallId,
			IsUserMainDeviceAddress = item.IsUserMainDeviceAddress,
			Site = item.Site.Convert(),
			DeviceTypeWithCategory = item.DeviceTypeWithCategory?.ConvertWithoutImage(),
			Organization = item.Organization?.ConvertWithoutDeviceAddress(),
			User = item.User?.ConvertWithoutDeviceAddressOrImage(),
			CurrentUser = item.CurrentUser?.ConvertWithoutDeviceAddressOrImage(),
			Modules = item.Modules?.Select(module => module.Convert()).ToList()
		};

		/// <summary>
		/// Scalar fields match the full variants, but Site is left unset and nested objects are
		/// trimmed: the device type carries only Id and ShareKind, the organization only Id and
		/// Name, users go through ConvertIdNameAndCallIdOnly, and each module keeps only its Id.
		/// The explicit null checks keep a missing device type or organization as null instead of
		/// dereferencing it. A null Modules stays null, while an empty one gives an empty list.
		/// </summary>
		public static DeviceAddressDataContract ConvertSmall(this DeviceAddress item) => new DeviceAddressDataContract
		{
			Id = item.Id,
			Timestamp = item.Timestamp,
			Kind = (DeviceAddressKindDataContract)item.Kind,
			InputNumber = item.InputNumber,
			DeviceId = item.DeviceInformation?.Identifier,
			LocalNumber = item.LocalNumber,
			PublicNumber = item.PublicNumber,
			CellularNumber = item.CellularNumber,
			NumberAddress = item.NumberAddress,
			CallId = item.CallId,
			IsUserMainDeviceAddress = item.IsUserMainDeviceAddress,
			DeviceTypeWithCategory = item.DeviceTypeWithCategory == null
				? null
				: new DeviceTypeWithCategoryDataContract
				{
					Id = item.DeviceTypeWithCategory.Id,
					ShareKind = (DeviceShareKindDataContract)item.DeviceTypeWithCategory.ShareKind
				},
			Organization = item.Organization == null ? null : new OrganizationDataContract
			{
				Id = item.Organization.Id,
				Name = item.Organization.Name
			},
			User = item.User?.ConvertIdNameAndCallIdOnly(),
			CurrentUser = item.CurrentUser?.ConvertIdNameAndCallIdOnly(),
			Modules = item.Modules?.Select(module => new ModuleDataContract
			{
				Id = module.Id
			}).ToList()
		};

		/// <summary>
		/// Populate a device address based on a data contract.
		/// </summary>
		/// <param name="target">The device address.</param>
		/// <param name="source">The data contract.</param>
		public static void Populate(this DeviceAddress target, DeviceAddressDataContract source)
		{
			// Only Kind and the number fields are written; Id, Timestamp, DeviceInformation,
			// IsUserMainDeviceAddress and every relation of target keep their values, so a
			// contract's Site, User or Modules never change the model here. The cast stores the
			// enum's underlying number unchecked, and the Convert methods cast it back the same
			// way, so a Kind of 7 round-trips as 7 even if no member has that value.
			target.Kind = (int)source.Kind;
			target.InputNumber = source.InputNumber;
			target.CallId = source.CallId;
			target.LocalNumber = source.LocalNumber;
			target.PublicNumber = source.PublicNumber;
			target.CellularNumber = source.CellularNumber;
			target.NumberAddress = source.NumberAddress;
		}        
	}    
}
