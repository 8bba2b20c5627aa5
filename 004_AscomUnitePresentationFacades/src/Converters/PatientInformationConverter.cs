using System;
using AutoMapper;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting <see cref="PatientInformationDataContract"/> objects to <see cref="PatientInformationDataModel"/> objects (and vice versa).
/// </summary>
public static class PatientInformationConverter
{
  /// <summary>
  /// Initializes a new instance of the <see cref="PatientInformationConverter"/> class.
  /// </summary>
  static PatientInformationConverter()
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
  public static void Project(this Model.PatientInformationDataModel source, Model.PatientInformationDataModel target, Action<bool> protect)
  {
    // Notifications are switched off before any property is copied, so bound views see no
    // half-updated patient while the mapper writes member by member.
    protect?.Invoke(true);
    try
    {
      // This delegates to the two-argument overload, so the mapping rules stay in one place for
      // both the protected and unprotected paths.
      Project(source, target);
    }
    finally
    {
      // Runs even when mapping throws, so the caller's notifications are never left disabled after
      // a failed copy.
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
  public static void Project(this Model.PatientInformationDataModel source, Model.PatientInformationDataModel target)
  {
    // Maps into the existing target instance instead of creating a new one, so references held by
    // views stay valid.
    Mapper.Map(source, target);
  }

  /// <summary>
  /// Converts from <see cref="PatientInformationDataContract"/> to <see cref="PatientInformationDataModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The data contract model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="PatientInformationDataModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.PatientInformationDataModel Convert(
    this DataContracts.PatientInformationDataContract dataContract)
  {
    // Relies on the mapping rules that the static constructor loads through MapperInitializer
    // before the first call.
    return Mapper.Map<Model.PatientInformationDataModel>(dataContract);
  }

  /// <summary>
  /// Converts from <see cref="PatientInformationDataModel"/> to <see cref="PatientInformationDataContract"/>.
  /// </summary>
  /// <param name="model">
  /// The model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="PatientInformationDataContract"/> equivalent of the specified object.
  /// </returns>
  public static DataContracts.PatientInformationDataContract Convert(
    this Model.PatientInformationDataModel model)
  {
    // Reverse direction of the conversion above; both directions depend on rules registered in
    // MapperInitializer.
    return Mapper.Map<DataContracts.PatientInformationDataContract>(model);
  }
}
