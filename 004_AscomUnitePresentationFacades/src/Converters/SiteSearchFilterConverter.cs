using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting to and from <see cref="Model.SiteSearchFilterModel"/> objects.
/// </summary>
public static class SiteSearchFilterConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SiteSearchFilterConverter"/> class.
  /// </summary>
  static SiteSearchFilterConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="SiteSearchFilterModel"/> to <see cref="DataContracts.SiteSearchFilterDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="Model.SiteSearchFilterModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SiteSearchFilterDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SiteSearchFilterDataContract Convert(
    this Model.SiteSearchFilterModel model)
  {
    // One direction only: the filter is built on the client and sent to the server.
    return Mapper.Map<DataContracts.SiteSearchFilterDataContract>(model);
  }
}
