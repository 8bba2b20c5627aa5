using System;
using System.Linq;
using DataContracts = Ascom.Unite.Services.DataContracts;
using Model = Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Converters;

/// <summary>
/// Contains functionality for converting to and from <see cref="Model.SetWorkShiftAssignmentsResultModel"/> objects.
/// </summary>
public static class SetWorkShiftAssignmentsResultConverter
{
  /// <summary>
  /// Converts from <see cref="DataContracts.SetWorkShiftAssignmentsResultDataContract"/> to <see cref="Model.SetWorkShiftAssignmentsResultModel"/>.
  /// </summary>
  /// <param name="dataContract">
  /// The <see cref="DataContracts.SetWorkShiftAssignmentsResultDataContract"/> data model. 
  /// </param>
  /// <returns>
  /// Returns the <see cref="Model.SetWorkShiftAssignmentsResultModel"/> equivalent of the specified object.
  /// </returns>
  public static Model.SetWorkShiftAssignmentsResultModel Convert(this DataContracts.SetWorkShiftAssignmentsResultDataContract dataContract)
  {
    // Unlike most converters here, a null input throws instead of returning null.
    if (dataContract is null) throw new ArgumentNullException(nameof(dataContract));
   
    // Built by hand; UpdatedAssignments must be non-null or the Select call throws, and an empty
    // list gives an empty list.
    Model.SetWorkShiftAssignmentsResultModel newModel = new Model.SetWorkShiftAssignmentsResultModel
    {
      ActiveShiftChanged = dataContract.ActiveShiftChanged,
      UpdatedAssignments = dataContract.UpdatedAssignments.Select(wsa => WorkShiftAssignmentConverter.Convert(wsa)).ToList(),
      UserAssignmentsWasChanged = dataContract.UserAssignmentsWasChanged,
      WorkShift = WorkShiftConverter.Convert(dataContract.WorkShift)
    };

    return newModel;
  }
}
