using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.RoleAssociationModel"/> and <see cref="DataContracts.RoleAssociationDataContract"/>.
/// </summary>
public static class RoleAssociationConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="RoleAssociationConverter"/> class.
  /// </summary>
  static RoleAssociationConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.RoleAssociationDataContract"/> to <see cref="RoleAssociationModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.RoleAssociationModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.RoleAssociationModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.RoleAssociationModel Convert(
    this DataContracts.RoleAssociationDataContract dataContract)
  {
    // Needs the mapping rules loaded by the static constructor; a missing rule for this pair
    // surfaces only when this call runs.
    return Mapper.Map<Model.RoleAssociationModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="RoleAssociationModel"/> to <see cref="DataContracts.RoleAssociationDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="RoleAssociationModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.RoleAssociationDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.RoleAssociationDataContract Convert(
    this Model.RoleAssociationModel model)
  {
    // Model to contract; the result is what is sent back to the server for this role association.
    return Mapper.Map<DataContracts.RoleAssociationDataContract>(model);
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
  public static void Project(this Model.RoleAssociationModel source, Model.RoleAssociationModel target, Action<bool> protect)
  {
    // Disables notifications first so listeners never observe a partly copied role association.
    protect?.Invoke(true);
    // The try block pairs the disable step with the re-enable step in finally.
    try
    {
      // Uses the unprotected overload, keeping one mapping path for both overloads.
      Project(source, target);
    }
    finally
    {
      // Always re-enables notifications, including when mapping throws, so the target is never
      // left silenced.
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
  public static void Project(this Model.RoleAssociationModel source, Model.RoleAssociationModel target)
  {
    // Overwrites the members of the existing target rather than replacing the object.
    Mapper.Map(source, target);
  }
}
