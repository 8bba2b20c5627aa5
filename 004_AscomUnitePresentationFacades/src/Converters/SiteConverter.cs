using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SiteModel"/> and <see cref="DataContracts.SiteDataContract"/>.
/// </summary>
public static class SiteConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SiteConverter"/> class.
  /// </summary>
  static SiteConverter()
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
  /// <param name="protect">
  /// A callback which is used to enable and disable notifications. Set to null for server side and debug purpose.
  /// </param>
  public static void Project(this Model.SiteModel source, Model.SiteModel target, Action<bool> protect)
  {
    // Suppresses notifications while the site is copied, so views never see a half-updated site.
    protect?.Invoke(true);
    try
    {
      // Uses the unprotected overload so the mapping logic lives in one place.
      Project(source, target);
    }
    finally
    {
      // Re-enables notifications even if mapping fails.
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
  public static void Project(this Model.SiteModel source, Model.SiteModel target)
  {
    // Updates the existing target instance in place.
    Mapper.Map(source, target);
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.SiteDataContract"/> to <see cref="SiteModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SiteModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SiteModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SiteModel Convert(
    this DataContracts.SiteDataContract dataContract)
  {
    // Rules are loaded by the static constructor before this first call.
    return Mapper.Map<Model.SiteModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SiteModel"/> to <see cref="DataContracts.SiteDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="SiteModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SiteDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SiteDataContract Convert(
    this Model.SiteModel model)
  {
    // Model to contract using the same registered rules.
    return Mapper.Map<DataContracts.SiteDataContract>(model);
  }
}
