using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SourceRoleModel"/> and <see cref="DataContracts.SourceRoleDataContract"/>.
/// </summary>
public static class SourceRoleConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SourceRoleConverter"/> class.
  /// </summary>
  static SourceRoleConverter()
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
  public static void Project(this Model.SourceRoleModel source, Model.SourceRoleModel target)
  {
    // Copies in place with no notification suppression, because this class has no protected
    // overload.
    Mapper.Map(source, target);
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.SourceRoleDataContract"/> to <see cref="SourceRoleModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="DataContracts.SourceRoleDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SourceRoleModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SourceRoleModel Convert(this DataContracts.SourceRoleDataContract dataContract)
  {
    // Needs the rules loaded by the static constructor.
    return Mapper.Map<Model.SourceRoleModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SourceRoleModel"/> to <see cref="DataContracts.SourceRoleDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="SourceRoleModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SourceRoleDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SourceRoleDataContract Convert(
    this Model.SourceRoleModel model)
  {
    // Reverse direction, using the same registered rules.
    return Mapper.Map<DataContracts.SourceRoleDataContract>(model);
  }
}
