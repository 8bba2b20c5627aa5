using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting between <see cref="Ascom.Unite.Presentation.Facades.Models.ServerEndpointModel"/> and <see cref="DataContracts.ServerEndpointDataContract"/>.
/// </summary>
public static class ServerEndpointConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="ServerEndpointConverter"/> class.
  /// </summary>
  static ServerEndpointConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.ServerEndpointDataContract"/> to <see cref="ServerEndpointModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.ServerEndpointModel"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.ServerEndpointModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.ServerEndpointModel Convert(
    this DataContracts.ServerEndpointDataContract dataContract)
  {
    // Depends on the rules loaded by the static constructor before first use.
    return Mapper.Map<Model.ServerEndpointModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="ServerEndpointModel"/> to <see cref="DataContracts.ServerEndpointDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="ServerEndpointModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.ServerEndpointDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.ServerEndpointDataContract Convert(
    this Model.ServerEndpointModel model)
  {
    // Model back to contract for sending to the server.
    return Mapper.Map<DataContracts.ServerEndpointDataContract>(model);
  }
}
