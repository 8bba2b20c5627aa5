using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.StaticEventElementValueModel"/> and <see cref="DataContracts.StaticEventElementValueDataContract"/>.
/// </summary>
public static class StaticEventElementValueConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="StaticEventElementValueConverter"/> class.
  /// </summary>
  static StaticEventElementValueConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.StaticEventElementValueDataContract"/> to <see cref="StaticEventElementValueModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.StaticEventElementValueModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.StaticEventElementValueModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.StaticEventElementValueModel Convert(
    this DataContracts.StaticEventElementValueDataContract dataContract)
  {
    // Depends on MapperInitializer having registered this pair.
    return Mapper.Map<Model.StaticEventElementValueModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="StaticEventElementValueModel"/> to <see cref="DataContracts.StaticEventElementValueDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="StaticEventElementValueModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.StaticEventElementValueDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.StaticEventElementValueDataContract Convert(
    this Model.StaticEventElementValueModel model)
  {
    // Model back to contract through the registered rules.
    return Mapper.Map<DataContracts.StaticEventElementValueDataContract>(model);
  }
}
