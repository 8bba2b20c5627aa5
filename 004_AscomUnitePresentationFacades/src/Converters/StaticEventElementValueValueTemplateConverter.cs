using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.StaticEventElementValueTemplateModel"/> and <see cref="DataContracts.StaticEventElementValueTemplateDataContract"/>.
/// </summary>
public static class StaticEventElementValueValueTemplateConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="StaticEventElementValueValueTemplateConverter"/> class.
  /// </summary>
  static StaticEventElementValueValueTemplateConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.StaticEventElementValueTemplateDataContract"/> to <see cref="StaticEventElementValueTemplateModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.StaticEventElementValueTemplateModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.StaticEventElementValueTemplateModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.StaticEventElementValueTemplateModel Convert(
    this DataContracts.StaticEventElementValueTemplateDataContract dataContract)
  {
    // Maps template contracts through the rule registered for this pair.
    return Mapper.Map<Model.StaticEventElementValueTemplateModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="StaticEventElementValueTemplateModel"/> to <see cref="DataContracts.StaticEventElementValueTemplateDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="StaticEventElementValueTemplateModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.StaticEventElementValueTemplateDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.StaticEventElementValueTemplateDataContract Convert(
    this Model.StaticEventElementValueTemplateModel model)
  {
    // Reverse template mapping through the registered rules.
    return Mapper.Map<DataContracts.StaticEventElementValueTemplateDataContract>(model);
  }
}
