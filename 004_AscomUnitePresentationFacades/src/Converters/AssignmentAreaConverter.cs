/*
 * Converts assignment areas between data contract and model with AutoMapper, and adjusts the work
 * shift strategy on the way: the model side may hold GeneralRoles, which Convert replaces with
 * Basic before building a contract. Project and Clone copy one model into another.
 */
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class AssignmentAreaConverter
    {
        static AssignmentAreaConverter() => MapperInitializer.Initialize();

        public static AssignmentAreaModel Convert(this AssignmentAreaDataContract dataContract)
        {
            var converted = Mapper.Map<AssignmentAreaModel>(dataContract);
            if (converted != null && converted.Organization != null)
            {
                // An organization whose Kind is Department or Custom forces GeneralRoles, whatever
                // the contract held; a null result or a null Organization keeps the mapped
                // strategy.
                converted.WorkShiftStrategy = converted.Organization.Kind.OneOf(OrganizationKindModel.Department, OrganizationKindModel.Custom)
                    ? WorkShiftStrategy.GeneralRoles
                    : converted.WorkShiftStrategy;
            }

            return converted;
        }

        public static AssignmentAreaDataContract Convert(this AssignmentAreaModel model)
        {
            // Basic is written back into the caller's model before mapping, so the passed object
            // no longer holds GeneralRoles afterwards.
            model.WorkShiftStrategy = model.WorkShiftStrategy == WorkShiftStrategy.GeneralRoles
                ? WorkShiftStrategy.Basic
                : model.WorkShiftStrategy;

            return Mapper.Map<AssignmentAreaDataContract>(model);
        }

        public static void Project(this AssignmentAreaModel model, AssignmentAreaModel copyTo) =>
            Mapper.Map(model, copyTo);

        public static AssignmentAreaModel Clone(this AssignmentAreaModel model) =>
            model == null ? null : Mapper.Map(model, new AssignmentAreaModel());
    }
}
