using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.RoleModel"/> and <see cref="DataContracts.RoleDataContract"/>.
/// </summary>
public static class RoleConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="RoleConverter"/> class.
  /// </summary>
  static RoleConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.RoleDataContract"/> to <see cref="RoleModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.RoleModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.RoleModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.RoleModel Convert(
    this DataContracts.RoleDataContract dataContract)
  {
    // Mapping rules come from MapperInitializer, which the static constructor runs before this
    // first use.
    return Mapper.Map<Model.RoleModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="RoleModel"/> to <see cref="DataContracts.RoleDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="RoleModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.RoleDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.RoleDataContract Convert(
    this Model.RoleModel model)
  {
    // Model back to contract using the same registered rules, in the opposite direction.
    return Mapper.Map<DataContracts.RoleDataContract>(model);
  }
}
