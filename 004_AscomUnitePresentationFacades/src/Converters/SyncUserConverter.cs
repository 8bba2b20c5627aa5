using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SyncUserModel"/> and <see cref="DataContracts.SyncUserDataContract"/>.
/// </summary>
public static class SyncUserConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SyncUserConverter"/> class.
  /// </summary>
  static SyncUserConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }
  /// <summary>
  /// Converts from <see cref="DataContracts.SyncUserDataContract"/> to <see cref="SyncUserModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SyncUserModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SyncUserModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SyncUserModel Convert(
    this DataContracts.SyncUserDataContract dataContract)
  {
    // Uses the rules loaded by the static constructor.
    return Mapper.Map<Model.SyncUserModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="Model.SyncUserModel"/> to <see cref="DataContracts.SyncUserDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="Model.SyncUserModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SyncUserDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SyncUserDataContract Convert(
    this Model.SyncUserModel model)
  {
    // Model to contract through the registered rules.
    return Mapper.Map<DataContracts.SyncUserDataContract>(model);
  }
}
