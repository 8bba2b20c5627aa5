using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting to and from <see cref="Model.SetUserAssignmentsResultModel"/> objects.
/// </summary>
public static class SetUserAssignmentsResultConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SetUserAssignmentsResultConverter"/> class.
  /// </summary>
  static SetUserAssignmentsResultConverter()
  {
    // The MapperInitializer must be invoked (at least once by any class) to ensure that mapping rules are loaded
    MapperInitializer.Initialize();
  }

  /// <summary>
  /// Converts from <see cref="Model.SetUserAssignmentsResultModel"/> to <see cref="DataContracts.SetUserAssignmentsResultDataContract"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="Model.SetUserAssignmentsResultModel"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="DataContracts.SetUserAssignmentsResultDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.SetUserAssignmentsResultDataContract Convert(
    this Model.SetUserAssignmentsResultModel dataContract)
  {
    // Despite the parameter name, the input here is the client model and the output is the
    // contract.
    return Mapper.Map<DataContracts.SetUserAssignmentsResultDataContract>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="DataContracts.SetUserAssignmentsResultDataContract"/> to <see cref="Model.SetUserAssignmentsResultModel"/>.
  /// </summary>
  /// <param name="model">
  /// The <see cref="DataContracts.SetUserAssignmentsResultDataContract"/> data contract. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SetUserAssignmentsResultModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SetUserAssignmentsResultModel Convert(
    this DataContracts.SetUserAssignmentsResultDataContract model)
  {
    // Despite the parameter name, the input here is the contract and the output is the model.
    return Mapper.Map<Model.SetUserAssignmentsResultModel>(model);
  }
}
