using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.SourceEventModel"/> and <see cref="DataContracts.SourceEventDataContract"/>.
/// </summary>
public static class SourceEventConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SourceEventConverter"/> class.
  /// </summary>
  static SourceEventConverter()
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
  public static void Project(this Model.SourceEventModel source, Model.SourceEventModel target)
  {
    // There is no protected overload here, so listeners receive change notifications for each
    // property as it is copied.
    Mapper.Map(source, target);
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.SourceEventDataContract"/> to <see cref="SourceEventModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="DataContracts.SourceEventDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SourceEventModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SourceEventModel ConvertToSourceEventModel(this DataContracts.SourceEventDataContract dataContract)
  {
    // Named differently from the other Convert methods, so callers must use this name for the
    // contract-to-model direction.
    return Mapper.Map<Model.SourceEventModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="SourceEventModel"/> to <see cref="DataContracts.SourceEventDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="SourceEventModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SourceEventDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SourceEventDataContract Convert(
    this Model.SourceEventModel model)
  {
    // Model to contract through the registered rules.
    return Mapper.Map<DataContracts.SourceEventDataContract>(model);
  }
}
