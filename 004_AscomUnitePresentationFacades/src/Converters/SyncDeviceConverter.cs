using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SyncDeviceModel"/> and <see cref="DataContracts.SyncDeviceDataContract"/>.
/// </summary>
public static class SyncDeviceConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SyncDeviceConverter"/> class.
  /// </summary>
  static SyncDeviceConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }
  /// <summary>
  /// Converts from <see cref="DataContracts.SyncDeviceDataContract"/> to <see cref="SyncDeviceModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SyncDeviceModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SyncDeviceModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SyncDeviceModel Convert(
    this DataContracts.SyncDeviceDataContract dataContract)
  {
    // Uses the rules loaded by the static constructor.
    return Mapper.Map<Model.SyncDeviceModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="Model.SyncDeviceModel"/> to <see cref="DataContracts.SyncDeviceDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="Model.SyncDeviceModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SyncDeviceDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SyncDeviceDataContract Convert(
    this Model.SyncDeviceModel model)
  {
    // Model to contract through the registered rules.
    return Mapper.Map<DataContracts.SyncDeviceDataContract>(model);
  }
}
