using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SettingModel"/> and <see cref="DataContracts.SettingDataContract"/>.
/// </summary>
public static class SettingConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SettingConverter"/> class.
  /// </summary>
  static SettingConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.SettingDataContract"/> to <see cref="SettingModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SettingModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SettingModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SettingModel Convert(
    this DataContracts.SettingDataContract dataContract)
  {
    // Uses the mapping rules loaded by the static constructor.
    return Mapper.Map<Model.SettingModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SettingModel"/> to <see cref="DataContracts.SettingDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="SettingModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SettingDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SettingDataContract Convert(
    this Model.SettingModel model)
  {
    // The reverse mapping; both directions must have rules registered.
    return Mapper.Map<DataContracts.SettingDataContract>(model);
  }
}
