/*
 * Turns a GetAssignmentsResultDataContract into an ActiveAssignmentsResultModel by hand, handing
 * each nested work shift, assignment and device address to its own converter. A null result gives
 * null. Each missing list becomes an empty list, so callers can enumerate the model's lists
 * without null checks.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class ActiveAssignmentsResultConverter
    {
        public static ActiveAssignmentsResultModel Convert(this GetAssignmentsResultDataContract resultDataContract)
        {
            // Returning early also keeps the property reads below from dereferencing null.
            if (resultDataContract == null) return null;
            // Each list is built with ToList, so the model holds its own new lists rather than
            // deferred queries over the data contract's collections.
            return new ActiveAssignmentsResultModel
            {
                WorkShift = resultDataContract?.WorkShift != null ? WorkShiftConverter.Convert(resultDataContract?.WorkShift) : null,
                WorkshiftAssignmentsSmall = resultDataContract.WorkShiftAssignmentsSmall != null ?
                resultDataContract.WorkShiftAssignmentsSmall.Select(wsa => WorkShiftAssignmentSmallConverter.Convert(wsa)).ToList() :
                new List<WorkShiftAssignmentSmallModel>(),
                UserAssignments = resultDataContract.UserAssignmentsLite != null ?
                resultDataContract.UserAssignmentsLite.Select(ua => UserAssignmentLiteConverter.Convert(ua)).ToList() :
                new List<UserAssignmentLiteModel>(),
                CatchNetOnlyDeviceAdresses = resultDataContract.CatchNetOnlyDeviceAdresses != null ? 
                resultDataContract.CatchNetOnlyDeviceAdresses.Select(da => Converters.DeviceAddressConverter.Convert(da)).ToList() :
                new List<DeviceAddressModel>(),
                BaseWorkShift = WorkShiftConverter.Convert(resultDataContract.BaseWorkShift),
                ActivationDateTime = resultDataContract.ActivationDateTime,
                ActivatedByUserAccount = resultDataContract.ActivatedByUserAccount
            };
        }
    }
}
