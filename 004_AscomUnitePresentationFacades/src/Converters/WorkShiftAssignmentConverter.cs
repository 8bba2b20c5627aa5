/*
 * Converts work-shift assignments both ways between service data contracts and presentation
 * models, copies one model onto another, and builds a lite contract that carries only ids. Both
 * full conversions adjust the device address kind: a functional address shared with a device
 * extension becomes SharedWithDeviceExtension in the model, and it is turned back to Functional
 * for the contract. The RTLS badge is a nested contract on the service side and a bare id on the
 * model side.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;

    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class WorkShiftAssignmentConverter
    {
        static WorkShiftAssignmentConverter()
        {
            MapperInitializer.Initialize();
        }

        public static void Project(this WorkShiftAssignmentModel source, WorkShiftAssignmentModel target, Action<bool> protect)
        {
            protect(true);

            try
            {
                source.Project(target);
            }
            finally
            {
                protect(false);
            }
        }

        public static void Project(this WorkShiftAssignmentModel source, WorkShiftAssignmentModel target)
        {
            Mapper.Map(source, target);
        }

        public static WorkShiftAssignmentModel Convert(this WorkShiftAssignmentDataContract dataContract)
        {
            var assignmentModel = Mapper.Map<WorkShiftAssignmentModel>(dataContract);
            // After mapping, the user's Image is copied by hand from the contract, but only when
            // both users exist.
            if (assignmentModel != null && assignmentModel.User != null && dataContract != null
                && dataContract.User != null)
            {
                assignmentModel.User.Image = dataContract.User.Image;
            }

            // Example: a Functional address whose device type has ShareKind
            // SharedWithDeviceExtension is relabelled SharedWithDeviceExtension; any other
            // Functional address keeps its kind.
            if (assignmentModel?.DeviceAddress?.Kind == DeviceAddressKindModel.Functional)
            {
                if (assignmentModel.DeviceAddress.DeviceTypeWithCategory?.ShareKind == DeviceShareKindModel.SharedWithDeviceExtension)
                {
                    assignmentModel.DeviceAddress.Kind = DeviceAddressKindModel.SharedWithDeviceExtension;
                }
            }


            if (assignmentModel != null)
            {
                // A contract without an RtlsBadge gives a null RtlsBadgeId.
                assignmentModel.RtlsBadgeId = dataContract.RtlsBadge?.Id;
            }

            return assignmentModel;
        }

        public static WorkShiftAssignmentDataContract Convert(this WorkShiftAssignmentModel model)
        {
            // The model's Kind is changed only for the mapping call and is restored right after,
            // so the caller's model is unchanged once Convert returns.
            var backingDeviceAddressKind = model.DeviceAddress?.Kind;
            if (model.DeviceAddress != null)
            {
                model.DeviceAddress.Kind = model.DeviceAddress.Kind == DeviceAddressKindModel.SharedWithDeviceExtension ? DeviceAddressKindModel.Functional : model.DeviceAddress.Kind; 
            }

            var dc = Mapper.Map<WorkShiftAssignmentDataContract>(model);
            if (model.DeviceAddress != null)
            {
                model.DeviceAddress.Kind = backingDeviceAddressKind.Value;
            }

            var rtlsBadgeId = model.RtlsBadgeId;
            // A null RtlsBadgeId sends no badge; otherwise it sends a badge contract that carries
            // only that Id.
            dc.RtlsBadge = rtlsBadgeId != null ? new RtlsBadgeDataContract { Id = rtlsBadgeId.Value } : null;
            return dc;
        }

        public static WorkShiftAssignmentLiteDataContract ConvertToLite(this WorkShiftAssignmentModel model)
        {
            // WorkShift, DeviceAddress, Team and User must be non-null on the model, since their
            // Ids are read directly.
            return new WorkShiftAssignmentLiteDataContract
                                   {
                                       Id = model.Id,
                                       WorkShiftId = model.WorkShift.Id,
                                       DeviceAddressId = model.DeviceAddress.Id,
                                       TeamId = model.Team.Id,
                                       UserId = model.User.Id,
                                       OwnerId = model.OwnerId,
                                       RtlsBadgeId = model.RtlsBadgeId
                                   };
        }
    }
}
