/*
 * Result types for assignment lookups by location, organization and user. The location result's
 * constructors set Status to Success with an assignment or to Error with a message. Protected
 * setters on its base mean only derived types can set those values. The summary result exposes the
 * generic Items under a clearer name.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class AssignmentsForLocationQueryResult : AssignmentsForLocationsQueryResult
    {
        public AssignmentsForLocationQueryResult()
        {
        }
        public AssignmentsForLocationQueryResult(AssignmentsForLocationContract assignment)
        {
            this.Status = OperationStatus.Success;
            this.Assignment = assignment;
        }

        public AssignmentsForLocationQueryResult(string errorMessage)
        {
            this.Status = OperationStatus.Error;
            this.ErrorMessage = errorMessage;
        }
    }

    [DataContract]
    public class AssignmentsForLocationsQueryResult : QueryResult
    {
        /// <summary>
        /// The protected setter stops code outside the class hierarchy from assigning this value;
        /// the derived class's constructors are the public way to fill it.
        /// </summary>
        [DataMember]
        public AssignmentsForLocationContract Assignment { get; protected set; }

        [DataMember]
        public string ErrorMessage { get; protected set; }
    }

    [DataContract]
    public class AssignmentsForOrganizationsQueryResult : QueryResult
    {
        public AssignmentsForOrganizationsQueryResult()
        {
        }
        /// <summary>
        /// Keeps the given collection reference as it is and marks the result as successful. A null
        /// argument is stored as null.
        /// </summary>
        public AssignmentsForOrganizationsQueryResult(ICollection<AssignmentsForOrganizationContract> assignment)
        {
            this.Status = OperationStatus.Success;
            this.Assignments = assignment;
        }

        [DataMember]
        public ICollection<AssignmentsForOrganizationContract> Assignments { get; set; }
    }


    [DataContract]
    public class AssignmentsForUserQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<AssignmentAreaUserAssignmentsContract> UserAssignments { get; set; }
    }

    [DataContract]
    public class AssignmentsSummaryForUserQueryResult : GenericQueryResult<AssignmentsSummaryForUserContract>
    {
        /// <summary>
        /// Read-only alias of Items. It has no DataMember, so it adds nothing to the serialized
        /// form.
        /// </summary>
        public IEnumerable<AssignmentsSummaryForUserContract> AssignmentSummaries => this.Items;
    }
}
