/*
 * Converts the small form of a work-shift assignment between the data contract and the
 * presentation model, copies one model onto another, and builds the lite contract of ids. After
 * mapping from the contract, the images of the assigned user and of the device address's current
 * user are copied by hand from the contract. The static constructor runs
 * MapperInitializer.Initialize before first use.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;

    using AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class WorkShiftAssignmentSmallConverter
    {
        static WorkShiftAssignmentSmallConverter()
        {
            MapperInitializer.Initialize();
        }

        public static void Project(this WorkShiftAssignmentSmallModel source, WorkShiftAssignmentSmallModel target, Action<bool> protect)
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

        public static void Project(this WorkShiftAssignmentSmallModel source, WorkShiftAssignmentSmallModel target)
        {
            Mapper.Map(source, target);
        }

        public static WorkShiftAssignmentSmallModel Convert(this WorkShiftAssignmentSmallDataContract dataContract)
        {
            var assignmentModel = Mapper.Map<WorkShiftAssignmentSmallModel>(dataContract);
            if (assignmentModel != null && assignmentModel.User != null && dataContract != null
                && dataContract.User != null)
            {
                assignmentModel.User.Image = dataContract.User.Image;
            }

            // The current user's Image is copied only when that user exists on both the mapped
            // model and the contract.
            if (assignmentModel?.DeviceAddress?.CurrentUser != null)
            {
                if (dataContract?.DeviceAddress?.CurrentUser != null)
                {
                    assignmentModel.DeviceAddress.CurrentUser.Image = dataContract.DeviceAddress.CurrentUser.Image;
                }
            }

            return assignmentModel;
        }

        public static WorkShiftAssignmentSmallDataContract Convert(this WorkShiftAssignmentSmallModel model)
        {
            return Mapper.Map<WorkShiftAssignmentSmallDataContract>(model);
        }

        public static WorkShiftAssignmentLiteDataContract ConvertToLite(this WorkShiftAssignmentSmallModel model)
        {
            // WorkShiftId is read straight from the model, no RTLS badge id is set, and
            // DeviceAddress, Team and User must be non-null.
            return new WorkShiftAssignmentLiteDataContract
            {
                Id = model.Id,
                WorkShiftId = model.WorkShiftId,
                DeviceAddressId = model.DeviceAddress.Id,
                TeamId = model.Team.Id,
                UserId = model.User.Id,
                OwnerId = model.OwnerId
            };
        }        
    }
}
