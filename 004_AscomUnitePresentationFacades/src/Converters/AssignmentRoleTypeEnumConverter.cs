/*
 * Translates assignment role types between the contract and model enums in both directions.
 * Location and Organization are matched by name, and any other value passes through by its numeric
 * value.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    public static class AssignmentRoleTypeEnumConverter
    {
        public static AssignmentRoleTypeEnumModel Convert(this AssignmentRoleTypeEnumDataContract dataContract)
        {
            switch (dataContract)
            {
                case AssignmentRoleTypeEnumDataContract.Location:
                    return AssignmentRoleTypeEnumModel.Location;
                case AssignmentRoleTypeEnumDataContract.Organization:
                    return AssignmentRoleTypeEnumModel.Organization;
                default:
                    // Unlisted values are cast and keep their number: a contract value of 5
                    // becomes model value 5, whether or not the model enum names it.
                    return (AssignmentRoleTypeEnumModel)dataContract;
            }
        }

        public static AssignmentRoleTypeEnumDataContract Convert(this AssignmentRoleTypeEnumModel model)
        {
            switch (model)
            {
                case AssignmentRoleTypeEnumModel.Location:
                    return AssignmentRoleTypeEnumDataContract.Location;
                case AssignmentRoleTypeEnumModel.Organization:
                    return AssignmentRoleTypeEnumDataContract.Organization;
                default:
                    return (AssignmentRoleTypeEnumDataContract)model;
            }
        }
    }
}
