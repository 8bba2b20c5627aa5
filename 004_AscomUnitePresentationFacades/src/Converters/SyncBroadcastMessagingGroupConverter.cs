using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SyncBroadcastMessagingGroupModel"/> and <see cref="DataContracts.SyncBroadcastMessagingGroupDataContract"/>.
/// </summary>
public static class SyncBroadcastMessagingGroupConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SyncBroadcastMessagingGroupConverter"/> class.
  /// </summary>
  static SyncBroadcastMessagingGroupConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }
  /// <summary>
  /// Converts from <see cref="DataContracts.SyncBroadcastMessagingGroupDataContract"/> to <see cref="SyncBroadcastMessagingGroupModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SyncBroadcastMessagingGroupModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SyncBroadcastMessagingGroupModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SyncBroadcastMessagingGroupModel Convert(
    this DataContracts.SyncBroadcastMessagingGroupDataContract dataContract)
  {
    // Leaves CategoryNames to whatever the mapping rule provides; use the overload with categories
    // to fill it.
    return Mapper.Map<Model.SyncBroadcastMessagingGroupModel>(dataContract);
  }

  /// <summary>
  /// Also resolves category names: each category whose ModuleCategoryId appears in the group's ids
  /// contributes its Name, in the order of the categories list.
  /// </summary>
  public static Model.SyncBroadcastMessagingGroupModel Convert(
    this DataContracts.SyncBroadcastMessagingGroupDataContract dataContract,
    IEnumerable<Ascom.Unite.Presentation.Facades.Models.CategoryModel> categories)
  {
    var result = Mapper.Map<Model.SyncBroadcastMessagingGroupModel>(dataContract);
    // Neither categories nor ModuleCategoryIds may be null, otherwise this throws; an id with no
    // matching category is simply left out.
    result.CategoryNames = categories
      .Where(item => result.ModuleCategoryIds.Contains(item.ModuleCategoryId))
      .Select(item => item.Name).ToList();
    return result;
  }

  /// <summary>
  /// Converts from <see cref="SyncBroadcastMessagingGroupModel"/> to <see cref="DataContracts.SyncBroadcastMessagingGroupDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="SyncBroadcastMessagingGroupModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SyncBroadcastMessagingGroupDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SyncBroadcastMessagingGroupDataContract Convert(
    this Model.SyncBroadcastMessagingGroupModel model)
  {
    // CategoryNames is a display value for the client, while the ids come from the model.
    return Mapper.Map<DataContracts.SyncBroadcastMessagingGroupDataContract>(model);
  }
}
