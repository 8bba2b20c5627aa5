using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.TeamModel"/> and <see cref="DataContracts.TeamDataContract"/>.
/// </summary>
public static class TeamConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="TeamConverter"/> class.
  /// </summary>
  static TeamConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.TeamDataContract"/> to <see cref="TeamModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.TeamModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.TeamModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.TeamModel Convert(
    this DataContracts.TeamDataContract dataContract)
  {
    // Needs the rules loaded by the static constructor.
    return Mapper.Map<Model.TeamModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="TeamModel"/> to <see cref="DataContracts.TeamDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="TeamModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.TeamDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.TeamDataContract Convert(
    this Model.TeamModel model)
  {
    // Plain team mapping; the optional-icon variant below has its own pair of rules.
    return Mapper.Map<DataContracts.TeamDataContract>(model);
  }


  /// <summary>
  /// Converts from <see cref="DataContracts.TeamWithOptionalIconDataContract"/> to <see cref="TeamWithOptionalIconModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.TeamWithOptionalIconModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.TeamWithOptionalIconModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.TeamWithOptionalIconModel Convert(
    this DataContracts.TeamWithOptionalIconDataContract dataContract)
  {
      // The icon variant is a separate type pair and needs its own registered rule.
      return Mapper.Map<Model.TeamWithOptionalIconModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="TeamWithOptionalIconModel"/> to <see cref="DataContracts.TeamWithOptionalIconDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="TeamWithOptionalIconModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.TeamWithOptionalIconDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.TeamWithOptionalIconDataContract Convert(
      this Model.TeamWithOptionalIconModel model)
  {
      // Reverse mapping for the icon variant.
      return Mapper.Map<DataContracts.TeamWithOptionalIconDataContract>(model);
  }
}
