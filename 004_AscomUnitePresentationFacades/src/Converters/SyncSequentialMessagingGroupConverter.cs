using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SyncSequentialMessagingGroupModel"/> and <see cref="DataContracts.SyncSequentialMessagingGroupDataContract"/>.
/// </summary>
public static class SyncSequentialMessagingGroupConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SyncSequentialMessagingGroupConverter"/> class.
  /// </summary>
  static SyncSequentialMessagingGroupConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }
  /// <summary>
  /// Converts from <see cref="DataContracts.SyncSequentialMessagingGroupDataContract"/> to <see cref="SyncSequentialMessagingGroupModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SyncSequentialMessagingGroupModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SyncSequentialMessagingGroupModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SyncSequentialMessagingGroupModel Convert(
    this DataContracts.SyncSequentialMessagingGroupDataContract dataContract)
  {
    // One direction only; this class provides no conversion back to the contract.
    return Mapper.Map<Model.SyncSequentialMessagingGroupModel>(dataContract);
  }
}
