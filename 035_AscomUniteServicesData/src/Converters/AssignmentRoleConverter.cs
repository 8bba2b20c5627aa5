/*
 * Maps AssignmentRole entities to and from data contracts. Convert reads the name and user role id
 * from the linked UserRole and converts each event level. Populate copies back only the area,
 * type, mandatory flag and sort order.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class AssignmentRoleConverter
    {
        public static AssignmentRoleDataContract Convert(this AssignmentRole assignmentRole)
        {
            // UserRole is dereferenced for Name and UserRoleId, so it must be loaded and non-null,
            // or this throws NullReferenceException.
            var toReturn = new AssignmentRoleDataContract
            {
                Id = assignmentRole.Id,
                Timestamp = assignmentRole.Timestamp,
                AssignmentAreaId = assignmentRole.AssignmentAreaId,
                Name = assignmentRole.UserRole.Name,
                AssignmentRoleType =
                    (AssignmentRoleTypeEnumDataContract)assignmentRole.AssignmentRoleType,
                SortOrder = assignmentRole.SortOrder,
                UserRoleId = assignmentRole.UserRole.Id,
                Mandatory = assignmentRole.Mandatory
            };

            // EventLevels always comes out as a list: a null source collection gives an empty
            // list, never null.
            var EventLevels = new List<EventLevelDataContract>();
            if (assignmentRole.EventLevels != null)
            {
                EventLevels.AddRange(assignmentRole.EventLevels.Select(eventLevel =>
                    EventLevelConverter.Convert(eventLevel)));
            }
            toReturn.EventLevels = EventLevels;
            return toReturn;
        }

        public static void Populate(this AssignmentRole assignmentRole, AssignmentRoleDataContract dataContract)
        {
            // Id, Timestamp, UserRole and EventLevels are not written; only these four fields
            // change.
            assignmentRole.AssignmentAreaId = dataContract.AssignmentAreaId;
            assignmentRole.AssignmentRoleType = (int)dataContract.AssignmentRoleType;
            assignmentRole.Mandatory = dataContract.Mandatory;
            assignmentRole.SortOrder = dataContract.SortOrder;
        }
    }
}
