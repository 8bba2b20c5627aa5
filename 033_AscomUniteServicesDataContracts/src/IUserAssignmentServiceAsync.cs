/*
 * Declares the asynchronous client view of a WCF service contract that reads and changes
 * assignment areas, roles, event levels, teams, user and work-shift assignments, and shift jobs.
 * It uses the Begin/End asynchronous programming model. Each operation is a pair: the Begin method
 * sends the request and returns an IAsyncResult at once, and the End method of the same name,
 * called with that IAsyncResult, returns the reply or throws. WCF pairs the two halves by name
 * alone, so renaming one without the other breaks the operation. The FaultContract attributes on
 * most Begin methods list the typed faults the matching End may throw as FaultException<T>.
 * Operations share no state beyond what each IAsyncResult carries.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;

    using System.Collections.Generic;

    using System.ServiceModel;


    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    /// <summary>
    /// Name sets the contract name WCF puts on the wire to IUserAssignmentService instead of the
    /// interface's own name. Together with Namespace, this lets this Begin/End shape talk to an
    /// endpoint exposing a contract of that name. Changing either value stops the client from
    /// matching that endpoint's actions.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IUserAssignmentService")]

    public interface IUserAssignmentServiceAsync
    {
        /// <summary>
        /// WCF strips the Begin prefix, so the wire operation is GetAssignmentArea, and
        /// EndGetAssignmentArea carries no attribute of its own. Example: BeginGetAssignmentArea(7,
        /// cb, ctx) returns at once. When the reply arrives, cb runs with an IAsyncResult whose
        /// AsyncState is ctx, and cb calls EndGetAssignmentArea on it. That call yields the
        /// contract, or throws FaultException&lt;LicenseValidationServiceFault&gt; if the service
        /// raised that fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Call this once, with the IAsyncResult from BeginGetAssignmentArea. If the reply has not
        /// yet arrived, the call blocks until it does. Skipping the call loses any fault or
        /// communication error, because End is where they are rethrown.
        /// </summary>
        AssignmentAreaDataContract EndGetAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Same single-id read pattern as GetAssignmentArea, keyed by role id and returning one
        /// role contract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetAssignmentRole(
            int assignmentRoleId,
            AsyncCallback callback,
            object asyncState);

        AssignmentRoleDataContract EndGetAssignmentRole(IAsyncResult result);

        /// <summary>
        /// Returns every role reply for the given area id as a sequence. An area with no roles
        /// should come back as an empty sequence in a normal reply, not as a fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetAssignmentRolesByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<AssignmentRoleDataContract> EndGetAssignmentRolesByAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Has the same argument and element type as GetAssignmentRolesByAssignmentArea, but is a
        /// separate wire operation. Its reply can only be completed with
        /// EndGetAssignmentRolesByAssignmentAreaEx, and nothing in this contract says the two
        /// return the same set.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetAssignmentRolesByAssignmentAreaEx(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<AssignmentRoleDataContract> EndGetAssignmentRolesByAssignmentAreaEx(IAsyncResult result);

        /// <summary>
        /// Reads event levels by area id. Both this and GetEventLevel below declare only the
        /// license fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetEventLevelsByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<EventLevelDataContract> EndGetEventLevelsByAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetEventLevel(int eventLevelId, AsyncCallback callback, object asyncState);

        EventLevelDataContract EndGetEventLevel(IAsyncResult result);

        /// <summary>
        /// Both userId and the active flag are sent as given. Calls with the flag set to true and
        /// to false are separate requests, so a caller needing both kinds makes two round trips.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetUserAssignments(
            int userId,
            bool active,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<UserAssignmentLiteDataContract> EndGetUserAssignments(IAsyncResult result);

        /// <summary>
        /// Returns a single area for an organization id. Compare GetAssignmentAreasByOrganizations
        /// below, which takes many ids in one request.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetAssignmentAreaByOrganization(
            int organizationId,
            AsyncCallback callback,
            object asyncState);

        AssignmentAreaDataContract EndGetAssignmentAreaByOrganization(IAsyncResult result);

        /// <summary>
        /// The whole id collection travels in one request message. Very large sets are therefore
        /// bounded by the binding's message size settings rather than by this contract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetAssignmentAreasByOrganizations(
            ICollection<int> organizationIds,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<AssignmentAreaDataContract> EndGetAssignmentAreasByOrganizations(IAsyncResult result);

        /// <summary>
        /// This and the next operation both take a site id and return organizations. They are
        /// distinct wire operations whose only visible difference is the name, so each reply must
        /// be ended with its own End method.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetOrganizationsWithAssignmentAreaBySite(
            int siteId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<OrganizationDataContract> EndGetOrganizationsWithAssignmentAreaBySite(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetOrganizationsWithAssignmentAreaAndWorkShiftTemplatesBySite(
            int siteId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<OrganizationDataContract> EndGetOrganizationsWithAssignmentAreaAndWorkShiftTemplatesBySite(IAsyncResult result);

        /// <summary>
        /// withTemplateItems is sent as a plain flag beside siteId. Passing true or false yields
        /// two different requests for the same site.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetAssignmentAreasBySite(
            int siteId,
            bool withTemplateItems,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<AssignmentAreaDataContract> EndGetAssignmentAreasBySite(IAsyncResult result);

        /// <summary>
        /// Arguments are serialized into the request, so the caller's AssignmentAreaDataContract is
        /// not updated by the call. Any value the service fills in must be read from the contract
        /// returned by EndAddAssignmentArea.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddAssignmentArea(AssignmentAreaDataContract assignmentArea, AsyncCallback callback, object asyncState);

        AssignmentAreaDataContract EndAddAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Same add pattern as AddAssignmentArea: the stored role comes back from
        /// EndAddAssignmentRole, and the argument object stays as the caller built it.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddAssignmentRole(
            AssignmentRoleDataContract assignmentRole,
            AsyncCallback callback,
            object asyncState);

        AssignmentRoleDataContract EndAddAssignmentRole(IAsyncResult result);

        /// <summary>
        /// Batch form of AddAssignmentRole. The whole sequence is enumerated once while building
        /// the request, and the End method returns the stored roles as a new sequence.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddAssignmentRoles(
            IEnumerable<AssignmentRoleDataContract> assignmentRoles,
        AsyncCallback callback,
            object asyncState);

        IEnumerable<AssignmentRoleDataContract> EndAddAssignmentRoles(IAsyncResult result);

        /// <summary>
        /// Same add pattern, for a single event level.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddEventLevel(EventLevelDataContract eventLevel, AsyncCallback callback, object asyncState);

        EventLevelDataContract EndAddEventLevel(IAsyncResult result);

        /// <summary>

        /// Creates new assignment area. Also automatically creates one user assignment

        /// for the Team.None for every workshift of every user in organization of new assignment area

        /// </summary>

        /// <param name="assignmentArea">New assignment area data</param>

        /// <returns>New Assignment Area</returns>

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddAssignmentAreaWithTeamNone(
            AssignmentAreaDataContract assignmentArea,
            AsyncCallback callback,
            object asyncState);

        AssignmentAreaDataContract EndAddAssignmentAreaWithTeamNone(IAsyncResult result);

        /// <summary>
        /// Batch form of AddAssignmentAreaWithTeamNone. Unlike the single form, it returns nothing,
        /// so the created areas must be read back with a separate query.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddAssignmentAreasWithTeamNone(
            IEnumerable<AssignmentAreaDataContract> assignmentAreas,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Even with no result, this must be called: it is the only place a license fault or
        /// communication error from the batch add surfaces.
        /// </summary>
        void EndAddAssignmentAreasWithTeamNone(IAsyncResult result);

        /// <summary>
        /// Update calls send the full contract and return the service's copy. The returned object,
        /// not the argument, reflects what was stored.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginUpdateAssignmentArea(
            AssignmentAreaDataContract assignmentArea,
            AsyncCallback callback,
            object asyncState);

        AssignmentAreaDataContract EndUpdateAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginUpdateAssignmentRole(
            AssignmentRoleDataContract assignmentRole,
            AsyncCallback callback,
            object asyncState);

        AssignmentRoleDataContract EndUpdateAssignmentRole(IAsyncResult result);

        /// <summary>
        /// Batch update. The End method returns the updated roles as a sequence.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginUpdateAssignmentRoles(
            IEnumerable<AssignmentRoleDataContract> assignmentRoles,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<AssignmentRoleDataContract> EndUpdateAssignmentRoles(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginUpdateEventLevel(EventLevelDataContract eventLevel, AsyncCallback callback, object asyncState);

        EventLevelDataContract EndUpdateEventLevel(IAsyncResult result);

        /// <summary>
        /// Takes a full area contract, like UpdateAssignmentArea, and returns an area. The two are
        /// separate wire operations with the same shape.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginResetAssignmentArea(
            AssignmentAreaDataContract assignmentArea,
            AsyncCallback callback,
            object asyncState);

        AssignmentAreaDataContract EndResetAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Delete operations add DeleteProhibitedServiceFault to the license fault. A caller can
        /// therefore catch FaultException&lt;DeleteProhibitedServiceFault&gt; separately to tell a
        /// refused delete from a licensing problem.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(DeleteProhibitedServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginDeleteAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Void End. A refused delete is reported only as a thrown fault here, so not calling this
        /// hides the refusal.
        /// </summary>
        void EndDeleteAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(DeleteProhibitedServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginDeleteAssignmentRole(
            int assignmentRoleId,
            AsyncCallback callback,
            object asyncState);

        void EndDeleteAssignmentRole(IAsyncResult result);

        /// <summary>
        /// Batch delete by role ids. It declares the same two faults as the single delete.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(DeleteProhibitedServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginDeleteAssignmentRoles(
            IEnumerable<int> assignmentRoleIds,
            AsyncCallback callback,
            object asyncState);

        void EndDeleteAssignmentRoles(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(DeleteProhibitedServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginDeleteEventLevel(
            int eventLevelId,
            AsyncCallback callback,
            object asyncState);

        void EndDeleteEventLevel(IAsyncResult result);

        /// <summary>
        /// The first int is the assignment area id and the second is the event id. Both are int, so
        /// swapping them still compiles and silently sends the wrong query. Unlike the deletes,
        /// this returns a sequence of event levels from its End method.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(DeleteProhibitedServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginClearEventLevelsByEventIdAndAssignmentArea(int assignmentAreaId, int eventId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<EventLevelDataContract> EndClearEventLevelsByEventIdAndAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Batch area delete. It shares the fault set of DeleteAssignmentArea.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(DeleteProhibitedServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginDeleteAssignmentAreas(
            IEnumerable<int> assignmentAreaIds,
            AsyncCallback callback,
            object asyncState);

        void EndDeleteAssignmentAreas(IAsyncResult result);

        /// <summary>
        /// This and the next three reads add InvalidUserAssignmentServiceFault to the license
        /// fault. End callers should handle both typed faults.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(InvalidUserAssignmentServiceFault))]

        IAsyncResult BeginGetUserAssignmentsLiteByWorkShift(
            int workShiftId,
            AsyncCallback callback,
            object asyncState);

        GetUserAssignmentsLiteResultDataContract EndGetUserAssignmentsLiteByWorkShift(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(InvalidUserAssignmentServiceFault))]

        IAsyncResult BeginGetActiveAssignmentsByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        GetAssignmentsResultDataContract EndGetActiveAssignmentsByAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Same argument and result type as GetActiveAssignmentsByAssignmentArea, but a separate
        /// wire operation. The two replies are not interchangeable between End methods.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(InvalidUserAssignmentServiceFault))]

        IAsyncResult BeginGetActiveWorkShiftAssignmentsByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        GetAssignmentsResultDataContract EndGetActiveWorkShiftAssignmentsByAssignmentArea(IAsyncResult result);

        /// <summary>
        /// The two bools are positional: isBase comes before getActive. Swapping them compiles and
        /// sends a different request, so callers should pass them by name.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(InvalidUserAssignmentServiceFault))]

        IAsyncResult BeginGetAssignmentsByOrganizationAndWorkShiftKind(
            int organizationId,
            WorkShiftKindDataContract workShiftKind,
            bool isBase,
            bool getActive,
            AsyncCallback callback,
            object asyncState);

        GetAssignmentsResultDataContract EndGetAssignmentsByOrganizationAndWorkShiftKind(IAsyncResult result);

        /// <summary>
        /// Sends the work shift, the assignment list, the location ids and ownerId in one message.
        /// The End method can throw any of three typed faults: license, UserAssignmentVersionFault
        /// or ModifyExternalAssignmentServiceFault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(UserAssignmentVersionFault))]

        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]

        IAsyncResult BeginSetUserAssignments(
            WorkShiftDataContract workshift,
            IEnumerable<UserAssignmentLiteDataContract> assignments,
            IEnumerable<int> locationIds,
            int ownerId,
            AsyncCallback callback,
            object asyncState);

        /// <summary>

        /// Replaces the user assignments with new set of assignments

        /// </summary>

        SetUserAssignmentsResultDataContract EndSetUserAssignments(IAsyncResult result);

        /// <summary>

        /// Replaces the user assignments with new set of assignments.

        /// In case of repeating workshifts that have unit override

        /// applies the changes also to the latest repeating workshifts

        /// ignoring overridden units. In case the updated item is

        /// part of a repeating workshift series and the item is

        /// the latest repeating workshift of the series, also applies

        /// the changes to the series defintion.

        /// </summary>

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(UserAssignmentVersionFault))]

        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]

        IAsyncResult BeginSetUserAssignmentsWithAutoWorkShiftUpdates(
            WorkShiftDataContract workshift,
            IEnumerable<UserAssignmentLiteDataContract> assignments,
            IEnumerable<int> locationIds,
            int ownerId,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Has the same result type and fault set as EndSetUserAssignments, so one result handler
        /// and one set of fault catches can serve both operations.
        /// </summary>
        SetUserAssignmentsResultDataContract EndSetUserAssignmentsWithAutoWorkShiftUpdates(IAsyncResult result);

        /// <summary>

        /// Clones work shift and/or user assignments.

        /// If Public cloning. workShift/userAssignment is in ToBePublished state

        /// If Deferred cloning. workShift/userAssignment is in PublicExpired state

        /// If Active cloning. workShift/userAssignment is in both Active and Public states

        /// If cloning clone of the PublicExpired will be in ToBeDeleted state

        /// </summary>

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(UserAssignmentVersionFault))]

        IAsyncResult BeginCloneWorkShiftAssignmentsAndUserAssignments(
            WorkShiftDataContract workShift,
            IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments,
            IEnumerable<UserAssignmentLiteDataContract> userAssignments,
            bool cloneAsTemplate,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Shares its result type with the set operations. Its fault set lacks
        /// ModifyExternalAssignmentServiceFault.
        /// </summary>
        SetUserAssignmentsResultDataContract EndCloneWorkShiftAssignmentsAndUserAssignments(IAsyncResult result);

        /// <summary>
        /// Takes a whole work-shift contract rather than an id, and reports through the same result
        /// type as the set and clone operations.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(UserAssignmentVersionFault))]

        IAsyncResult BeginClearWorkShiftAssignments(
            WorkShiftDataContract workShift,
            AsyncCallback callback,
            object asyncState);

        SetUserAssignmentsResultDataContract EndClearWorkShiftAssignments(IAsyncResult result);

        /// <summary>
        /// This declares no FaultContract. A fault raised by the service therefore reaches the End
        /// caller as a plain FaultException, not a typed one.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        IAsyncResult BeginClearWorkShiftAssignmentsByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        void EndClearWorkShiftAssignmentsByAssignmentArea(IAsyncResult result);

        /// <summary>
        /// The Guid is sent alongside the work-shift id. A UserAssignmentVersionFault from
        /// EndActivateAssignments is one of the four typed faults this call can raise.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(UserAssignmentVersionFault))]

        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]

        IAsyncResult BeginActivateAssignments(int workShiftId, Guid userAssignmentsVersion, AsyncCallback callback, object asyncState);

        /// <summary>
        /// The bool is an ordinary reply value. A false result is not a fault, so callers must
        /// check the return value as well as catch faults.
        /// </summary>
        bool EndActivateAssignments(IAsyncResult result);

        /// <summary>
        /// Keyed by area id instead of work-shift id and version. It adds
        /// CurrentWorkshiftMissingServiceFault to the faults of ActivateAssignments.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(UserAssignmentVersionFault))]

        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]

        [FaultContract(typeof(CurrentWorkshiftMissingServiceFault))]

        IAsyncResult BeginActivateAssignmentsForCurrentWorkShift(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        bool EndActivateAssignmentsForCurrentWorkShift(IAsyncResult result);

        /// <summary>
        /// Declares exactly the same five faults and argument as
        /// ActivateAssignmentsForCurrentWorkShift, and also ends with a bool. Shared fault handling
        /// fits both.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(UserAssignmentVersionFault))]

        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]

        [FaultContract(typeof(CurrentWorkshiftMissingServiceFault))]

        IAsyncResult BeginApplyCatchNetChanges(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        bool EndApplyCatchNetChanges(IAsyncResult result);

        /// <summary>
        /// Team reads declare only the license fault. The plain and optional-icon forms are
        /// separate operations with different contract types.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetTeam(
            int teamId,
            AsyncCallback callback,
            object asyncState);

        TeamDataContract EndGetTeam(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetTeamsByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<TeamDataContract> EndGetTeamsByAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetTeamWithOptionalIcon(
            int teamId,
            AsyncCallback callback,
            object asyncState);

        TeamWithOptionalIconDataContract EndGetTeamWithOptionalIcon(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetTeamsWithOptionalIconsByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<TeamWithOptionalIconDataContract> EndGetTeamsWithOptionalIconsByAssignmentArea(IAsyncResult result);

        /// <summary>
        /// The plain add declares only the license fault. The optional-icon add below and both
        /// updates also declare the three call id collision faults.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddTeam(
            TeamDataContract team,
            AsyncCallback callback,
            object asyncState);

        TeamDataContract EndAddTeam(IAsyncResult result);

        /// <summary>
        /// Callers may receive FaultException for CallIdOccupiedByMessagingGroupServiceFault,
        /// CallIdOccupiedByUserServiceFault or PrefixCallIdCollisionServiceFault, in addition to
        /// the license fault. Each should be caught separately to report which collision occurred.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]

        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]

        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]

        IAsyncResult BeginAddTeamWithOptionalIcon(
            TeamWithOptionalIconDataContract team,
            AsyncCallback callback,
            object asyncState);

        TeamWithOptionalIconDataContract EndAddTeamWithOptionalIcon(IAsyncResult result);

        /// <summary>
        /// Update of a plain team contract. Unlike AddTeam, it declares the call id collision
        /// faults.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]

        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]

        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]

        IAsyncResult BeginUpdateTeam(TeamDataContract team, AsyncCallback callback, object asyncState);

        TeamDataContract EndUpdateTeam(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]

        [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]

        [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]

        IAsyncResult BeginUpdateTeamWithOptionalIcon(
            TeamWithOptionalIconDataContract team,
            AsyncCallback callback,
            object asyncState);

        TeamWithOptionalIconDataContract EndUpdateTeamWithOptionalIcon(IAsyncResult result);

        /// <summary>

        /// Helper for deleting a team

        /// </summary>

        /// <param name="teamId">team id</param>

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(TeamInUseServiceFault))]

        IAsyncResult BeginDeleteTeam(
            int teamId,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Void End. A TeamInUseServiceFault refusal appears only as an exception thrown here.
        /// </summary>
        void EndDeleteTeam(IAsyncResult result);

        /// <summary>
        /// This and the two checks below declare no FaultContract. Service faults reach the End
        /// caller untyped.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        IAsyncResult BeginGetAssignmentReportForUnit(
            int orgId,
            AsyncCallback callback,
            object asyncState);

        UnitAssignmentReportDataContract EndGetAssignmentReportForUnit(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        IAsyncResult BeginCheckUnitUsesAssign(
            int orgId,
            AsyncCallback callback,
            object asyncState);

        bool EndCheckUnitUsesAssign(IAsyncResult result);

        /// <summary>
        /// Same orgId argument and bool result as CheckUnitUsesAssign, but a distinct wire
        /// operation.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        IAsyncResult BeginCheckUnitOrChildrenUsesAssign(
            int orgId,
            AsyncCallback callback,
            object asyncState);

        bool EndCheckUnitOrChildrenUsesAssign(IAsyncResult result);

        /// <summary>
        /// checkFrom is serialized with the id list. The bool answers for the whole set, so a
        /// caller cannot learn which organization matched.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginCheckIfAnyOrganizationHasWorkShifts(
            IEnumerable<int> organizationIds,
            DateTime checkFrom,
            AsyncCallback callback,
            object asyncState);

        bool EndCheckIfAnyOrganizationHasWorkShifts(IAsyncResult result);

        /// <summary>
        /// Shift-job operations add ModuleOperationServiceFault and ModuleCommunicationServiceFault
        /// to the license fault. A caller needs three typed catches around each End call.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(ModuleCommunicationServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetShiftJobForWorkShift(
            int workshiftId,
            AsyncCallback callback,
            object asyncState);

        JobDataContract EndGetShiftJobForWorkShift(IAsyncResult result);

        /// <summary>
        /// Void End. A fault is the only sign that adding the job failed, so
        /// EndAddShiftJobForWorkShift must be called.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(ModuleCommunicationServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddShiftJobForWorkShift(
            int workshiftId,
            AsyncCallback callback,
            object asyncState);

        void EndAddShiftJobForWorkShift(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(ModuleCommunicationServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginRemoveShiftJobForWorkShift(
            int workshiftId,
            AsyncCallback callback,
            object asyncState);

        void EndRemoveShiftJobForWorkShift(IAsyncResult result);

        /// <summary>
        /// Area-wide form of GetShiftJobForWorkShift. It returns a sequence of jobs instead of one,
        /// with the same three faults.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(ModuleCommunicationServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetShiftJobsForAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<JobDataContract> EndGetShiftJobsForAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(ModuleCommunicationServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAddShiftJobsForAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        void EndAddShiftJobsForAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(ModuleCommunicationServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginRemoveShiftJobsForAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        void EndRemoveShiftJobsForAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Returns a plain bool with the same three faults as the other shift-job calls.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]

        [FaultContract(typeof(ModuleCommunicationServiceFault))]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginAssignmentAreaHasActiveShiftJobs(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        bool EndAssignmentAreaHasActiveShiftJobs(IAsyncResult result);

        /// <summary>
        /// Sends beforeWhen with the area id. The End method returns an int result and may throw
        /// CurrentWorkshiftMissingServiceFault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        [FaultContract(typeof(CurrentWorkshiftMissingServiceFault))]

        IAsyncResult BeginClearPastWorkshiftsByAssignmentArea(
            int assignmentAreaId,
            DateTime beforeWhen,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// The int is a normal reply value read after the call completes; it is not a status code
        /// checked by WCF.
        /// </summary>
        int EndClearPastWorkshiftsByAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetTeamsBySite(
            int siteId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<TeamDataContract> EndGetTeamsBySite(IAsyncResult result);

        /// <summary>
        /// Site-wide optional-icon form of GetTeamsBySite, with the same single license fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginGetTeamsWithOptionalIconsBySite(
            int siteId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<TeamWithOptionalIconDataContract> EndGetTeamsWithOptionalIconsBySite(IAsyncResult result);

        /// <summary>
        /// Source organization id comes first and destination second. Both are int, so swapping
        /// them compiles and copies in the other direction.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginCopyAssignmentRolesFromOrganization(int sourceOrgId, int destOrgId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<AssignmentRoleDataContract> EndCopyAssignmentRolesFromOrganization(IAsyncResult result);

        /// <summary>
        /// Same source-then-destination order and result type as
        /// CopyAssignmentRolesFromOrganization, but a separate wire operation.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]

        IAsyncResult BeginCopyGeneralRolesFromOrganization(int sourceOrgId, int destOrgId,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Like every End here, call this once with the matching Begin's IAsyncResult; it blocks if
        /// the reply is still pending.
        /// </summary>
        IEnumerable<AssignmentRoleDataContract> EndCopyGeneralRolesFromOrganization(IAsyncResult result);
    }
}
