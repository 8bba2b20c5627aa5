using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SyncActiveDirectoryUserModel"/> and <see cref="DataContracts.SyncActiveDirectoryUserDataContract"/>.
/// </summary>
public static class SyncActiveDirectoryUserConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SyncActiveDirectoryUserConverter"/> class.
  /// </summary>
  static SyncActiveDirectoryUserConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }
  /// <summary>
  /// Transforms the source model into the target model.
  /// </summary>
  /// <param name="source">
  /// The source model.
  /// </param>
  /// <param name="target">
  /// The target model.
  /// </param>
  /// <param name="protect">
  /// A callback which is used to enable and disable notifications. Set to null for server side and debug purpose.
  /// </param>
  public static void Project(this Model.SyncActiveDirectoryUserModel source, Model.SyncActiveDirectoryUserModel target, Action<bool> protect)
  {
    // Notifications are held off while the synchronised user is copied.
    protect?.Invoke(true);
    try
    {
      // The mapping itself is done by the two-argument overload.
      Project(source, target);
    }
    finally
    {
      // Notifications are always restored, even when mapping throws.
      protect?.Invoke(false);
    }
  }

  /// <summary>
  /// Transforms the source model into the target model.
  /// </summary>
  /// <param name="source">
  /// The source model.
  /// </param>
  /// <param name="target">
  /// The target model.
  /// </param>
  public static void Project(this Model.SyncActiveDirectoryUserModel source, Model.SyncActiveDirectoryUserModel target)
  {
    // In-place copy; the explicit assignments done in Convert are not repeated here.
    Mapper.Map(source, target);
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.SyncActiveDirectoryUserDataContract"/> to <see cref="Model.SyncActiveDirectoryUserModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="DataContracts.SyncActiveDirectoryUserDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SyncActiveDirectoryUserModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SyncActiveDirectoryUserModel Convert(
    this DataContracts.SyncActiveDirectoryUserDataContract dataContract)
  {
    // Members whose names differ between contract and model are assigned by hand after mapping; a
    // null contract would throw at the next line.
    var model = Mapper.Map<Model.SyncActiveDirectoryUserModel>(dataContract);

    // Contract name DeviceTypeWithCategoryId becomes model name DeviceTypeWithCategory.
    model.DeviceTypeWithCategory = dataContract.DeviceTypeWithCategoryId;
    // Contract name DefaultOrganizationIds becomes model name Organizations.
    model.Organizations = dataContract.DefaultOrganizationIds;
    model.ActiveDirectoryGroups = dataContract.ActiveDirectoryGroups;
    model.Status = (Model.SyncActiveDirectoryUserImportStateModel)dataContract.Status;
    model.DefaultSharedDeviceTypeWithCategoryIds = dataContract.DefaultSharedDeviceTypeWithCategoryIds;
    model.SettingsGroups = dataContract.SettingsGroups;
    return model;
  }

  /// <summary>
  /// Converts from <see cref="Model.SyncActiveDirectoryUserModel"/> to <see cref="DataContracts.SyncActiveDirectoryUserDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="Model.SyncActiveDirectoryUserModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SyncActiveDirectoryUserDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SyncActiveDirectoryUserDataContract Convert(
    this Model.SyncActiveDirectoryUserModel model)
  {
    // The reverse assignments below also set AccessRightGroups, which the forward conversion does
    // not copy by hand.
    var dataContract = Mapper.Map<DataContracts.SyncActiveDirectoryUserDataContract>(model);
    // Model name DeviceTypeWithCategory goes back to contract name DeviceTypeWithCategoryId.
    dataContract.DeviceTypeWithCategoryId = model.DeviceTypeWithCategory;
    dataContract.DefaultOrganizationIds = model.Organizations;
    dataContract.AccessRightGroups = model.AccessRightGroups;
    dataContract.ActiveDirectoryGroups = model.ActiveDirectoryGroups;
    dataContract.Status = (DataContracts.SyncActiveDirectoryUserImportStateDataContract)model.Status;
    dataContract.DefaultSharedDeviceTypeWithCategoryIds = model.DefaultSharedDeviceTypeWithCategoryIds;
    dataContract.SettingsGroups = model.SettingsGroups;
    return dataContract;
  }
}
