using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SyncMulticastMessagingGroupModel"/> and <see cref="DataContracts.SyncMulticastMessagingGroupDataContract"/>.
/// </summary>
public static class SyncMulticastMessagingGroupConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SyncMulticastMessagingGroupConverter"/> class.
  /// </summary>
  static SyncMulticastMessagingGroupConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }
  /// <summary>
  /// Converts from <see cref="DataContracts.SyncMulticastMessagingGroupDataContract"/> to <see cref="SyncMulticastMessagingGroupModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SyncMulticastMessagingGroupModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SyncMulticastMessagingGroupModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SyncMulticastMessagingGroupModel Convert(
    this DataContracts.SyncMulticastMessagingGroupDataContract dataContract)
  {
    // The mapper returns null for a null source, so the guard below skips the manual copy in that
    // case.
    var result = Mapper.Map<Model.SyncMulticastMessagingGroupModel>(dataContract);
    if (result != null)
    {
      // ModuleCategoryIds is assigned by hand after mapping, sharing the same collection reference
      // as the contract.
      result.ModuleCategoryIds = dataContract.ModuleCategoryIds;
    }
    return result;
  }

  /// <summary>
  /// Converts from <see cref="SyncMulticastMessagingGroupModel"/> to <see cref="DataContracts.SyncMulticastMessagingGroupDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="SyncMulticastMessagingGroupModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SyncMulticastMessagingGroupDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SyncMulticastMessagingGroupDataContract Convert(
    this Model.SyncMulticastMessagingGroupModel model)
  {
    // A null model gives null here, which the guard below relies on.
    var dataContract = Mapper.Map<DataContracts.SyncMulticastMessagingGroupDataContract>(model);
    if (dataContract != null)
    {
      // Category ids are assigned by hand, sharing the model's collection.
      dataContract.ModuleCategoryIds = model.ModuleCategoryIds;
    }
    return dataContract;
  }
}
