/*
 * Defines the WCF service contract through which clients read and change assignment areas,
 * assignment roles, event levels, user assignments, work shifts, teams and shift jobs, and through
 * which they activate assignments. The interface holds no state or logic. Each method is a remote
 * operation: its signature fixes the request and reply message shapes, its FaultContract
 * attributes list the typed faults a client may receive, and its RequireClaim attribute pairs one
 * claim type string with a function name taken from UserAssignmentFunction. The activation and
 * shift overlap operations take a Guid version argument and declare UserAssignmentVersionFault
 * alongside it.
 */
namespace Ascom.Unite.Services.DataContracts
{
  using System.Collections.Generic;
  using System.ServiceModel;

  using Ascom.Unite.Services.Authorization;
  using Ascom.Unite.Services.DataContracts.CombinedAssignments;
  using Ascom.Unite.Services.DataContracts.ServiceFaults;

  /// <summary>
  /// The Namespace value becomes the XML namespace of the contract's WSDL and SOAP messages, so
  /// changing it breaks every client built against the current value. The members of the two base
  /// interfaces are inherited into this contract. WCF requires operation names to be unique within
  /// a contract, so a new variant of an existing method needs a new name or an explicit
  /// OperationContract Name, not a plain C# overload.
  /// </summary>
  [ServiceContract(Namespace = "http://ascom.com/Unite")]
  public interface IUserAssignmentService : IServiceSupervision, IServiceBase
  {
    #region AssignmentArea

    /// <summary>
    /// Every RequireClaim repeats the same claim type and builds its value with nameof, so the
    /// value is the enum member's name as text, for example AssignmentAreaRead. Renaming that enum
    /// member silently changes the string each operation carries. LicenseValidationServiceFault is
    /// declared so clients can catch it as FaultException&lt;LicenseValidationServiceFault&gt;
    /// instead of a generic fault.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    AssignmentAreaDataContract GetAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    AssignmentRoleDataContract GetAssignmentRole(int assignmentRoleId);

    /// <summary>
    /// Returned sequences are serialized in full before the reply is sent, so a lazy enumerable
    /// from the implementation is enumerated during serialization and any exception it throws
    /// surfaces at that point.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<AssignmentRoleDataContract> GetAssignmentRolesByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Has the same parameter and return type as GetAssignmentRolesByAssignmentArea above; the
    /// contract alone gives no difference between the two, so check the implementing service before
    /// choosing one.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<AssignmentRoleDataContract> GetAssignmentRolesByAssignmentAreaEx(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<EventLevelDataContract> GetEventLevelsByAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    EventLevelDataContract GetEventLevel(int eventLevelId);

    /// <summary>
    /// Returns user assignments but is tagged with the AssignmentAreaRead function name, not
    /// UserAssignmentRead like the operations in the UserAssignment region below.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<UserAssignmentLiteDataContract> GetUserAssignments(int userId, bool active);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    AssignmentAreaDataContract GetAssignmentAreaByOrganization(int organizationId);

    /// <summary>
    /// Takes an ICollection of ids rather than a single id; in the message it travels as a repeated
    /// sequence of ints, so an empty collection is a valid request that the contract does not
    /// reject.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<AssignmentAreaDataContract> GetAssignmentAreasByOrganizations(ICollection<int> organizationIds);

    /// <summary>
    /// Grouped under assignment area reads and tagged AssignmentAreaRead, although it returns
    /// organization contracts rather than assignment areas.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<OrganizationDataContract> GetOrganizationsWithAssignmentAreaBySite(int siteId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<OrganizationDataContract> GetOrganizationsWithAssignmentAreaAndWorkShiftTemplatesBySite(int siteId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    IEnumerable<AssignmentAreaDataContract> GetAssignmentAreasBySite(int siteId, bool withTemplateItems);

    /// <summary>
    /// Add and Update operations return a contract of the same type as their input; over the wire
    /// this is a separately deserialized object, so callers should keep the returned instance
    /// rather than the one they sent.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaCreate))]
    AssignmentAreaDataContract AddAssignmentArea(AssignmentAreaDataContract assignmentArea);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaCreate))]
    AssignmentRoleDataContract AddAssignmentRole(AssignmentRoleDataContract assignmentRole);

    /// <summary>
    /// Batch variant of AddAssignmentRole: the input sequence is serialized in full with the
    /// request and the created roles come back as a new sequence.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaCreate))]
    IEnumerable<AssignmentRoleDataContract> AddAssignmentRoles(IEnumerable<AssignmentRoleDataContract> assignmentRoles);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaCreate))]
    EventLevelDataContract AddEventLevel(EventLevelDataContract eventLevel);

    /// <summary>
    /// Same input and output types as AddAssignmentArea; the contract does not tell the two apart
    /// beyond the operation name.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaCreate))]
    AssignmentAreaDataContract AddAssignmentAreaWithTeamNone(AssignmentAreaDataContract assignmentArea);

    /// <summary>
    /// Unlike the single-item variant above, this batch operation returns void, so callers get no
    /// created areas back and must read them again if they need their ids.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaCreate))]
    void AddAssignmentAreasWithTeamNone(IEnumerable<AssignmentAreaDataContract> assignmentAreas);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaUpdate))]
    AssignmentAreaDataContract UpdateAssignmentArea(AssignmentAreaDataContract assignmentArea);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaUpdate))]
    AssignmentRoleDataContract UpdateAssignmentRole(AssignmentRoleDataContract assignmentRole);

    /// <summary>
    /// Batch counterpart of UpdateAssignmentRole; the whole input sequence is sent in one message.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaUpdate))]
    IEnumerable<AssignmentRoleDataContract> UpdateAssignmentRoles(IEnumerable<AssignmentRoleDataContract> assignmentRoles);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaUpdate))]
    EventLevelDataContract UpdateEventLevel(EventLevelDataContract eventLevel);

    /// <summary>
    /// Tagged with AssignmentAreaUpdate like the other update operations, and it returns the
    /// resulting area contract.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaUpdate))]
    AssignmentAreaDataContract ResetAssignmentArea(AssignmentAreaDataContract assignmentArea);

    /// <summary>
    /// Delete operations add DeleteProhibitedServiceFault, so clients can catch
    /// FaultException&lt;DeleteProhibitedServiceFault&gt; separately from the license fault.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(DeleteProhibitedServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaDelete))]
    void DeleteAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(DeleteProhibitedServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaDelete))]
    void DeleteAssignmentRole(int assignmentRoleId);

    /// <summary>
    /// Batch delete by id; a fault raised for any id in the sequence ends the call with a fault
    /// rather than a per-id result.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(DeleteProhibitedServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaDelete))]
    void DeleteAssignmentRoles(IEnumerable<int> assignmentRoleIds);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(DeleteProhibitedServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaDelete))]
    void DeleteEventLevel(int eventLevelId);

    /// <summary>
    /// Tagged AssignmentAreaDelete and declares DeleteProhibitedServiceFault, yet it returns a
    /// sequence of event levels. The name lists the event id first but the parameters put
    /// assignmentAreaId first; both are ints, so swapping them still compiles.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(DeleteProhibitedServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaDelete))]
    IEnumerable<EventLevelDataContract> ClearEventLevelsByEventIdAndAssignmentArea(int assignmentAreaId, int eventId);

    /// <summary>
    /// Batch counterpart of DeleteAssignmentArea, with the same claim and fault declarations and no
    /// return value.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(DeleteProhibitedServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaDelete))]
    void DeleteAssignmentAreas(IEnumerable<int> assignmentAreaIds);
    #endregion AssignmentArea

    #region UserAssignment

    /// <summary>
    /// Operations in this region add InvalidUserAssignmentServiceFault to the declared faults and
    /// are tagged with the UserAssignmentRead function name.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(InvalidUserAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentRead))]
    GetUserAssignmentsLiteResultDataContract GetUserAssignmentsLiteByWorkShift(int workShiftId);

    /// <summary>
    /// Takes a WorkShiftKindDataContract value plus two independent flags, isBase and getActive;
    /// the flags are positional bools, so callers must keep their order.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(InvalidUserAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentRead))]
    GetAssignmentsResultDataContract GetAssignmentsByOrganizationAndWorkShiftKind(int organizationId, WorkShiftKindDataContract workShiftKind, bool isBase, bool getActive);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(InvalidUserAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentRead))]
    GetAssignmentsResultDataContract GetActiveAssignmentsByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Returns its own result type, GetAssignmentsForActiveShiftResultDataContract, unlike the
    /// neighbouring reads that return GetAssignmentsResultDataContract.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(InvalidUserAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentRead))]
    GetAssignmentsForActiveShiftResultDataContract GetAssignmentsForActiveShiftByAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(InvalidUserAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentRead))]
    GetAssignmentsResultDataContract GetActiveWorkShiftAssignmentsByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Write operations on user assignments are tagged with the UserAssignmentCreate function and
    /// declare UserAssignmentVersionFault and ModifyExternalAssignmentServiceFault, so clients
    /// should handle both typed faults on every such call.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    SetUserAssignmentsResultDataContract SetUserAssignments(WorkShiftDataContract workshift, IEnumerable<UserAssignmentLiteDataContract> assignments, IEnumerable<int> locationIds, int ownerId);

    /// <summary>
    /// The C# default of false on ignoreCompetenceCredentials is not carried in WCF metadata, so
    /// proxies generated from the service description must pass it explicitly; only callers using
    /// this interface directly, for example through a ChannelFactory, get the default.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    SetUserAssignmentsResultDataContract AddUserAssignments(WorkShiftDataContract workshift, IEnumerable<UserAssignmentLiteDataContract> assignments, int ownerId, bool ignoreCompetenceCredentials = false);

    /// <summary>
    /// Although it deletes, this operation is tagged UserAssignmentCreate like the other user
    /// assignment writes, and it returns the same SetUserAssignmentsResultDataContract as they do.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    SetUserAssignmentsResultDataContract DeleteUserAssignments(WorkShiftDataContract workshift, IEnumerable<UserAssignmentLiteDataContract> assignments, int ownerId);

    /// <summary>
    /// Has the same parameters and return type as SetUserAssignments; only the operation name tells
    /// them apart in the contract.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    SetUserAssignmentsResultDataContract SetUserAssignmentsWithAutoWorkShiftUpdates(WorkShiftDataContract workshift, IEnumerable<UserAssignmentLiteDataContract> assignments, IEnumerable<int> locationIds, int ownerId);

    /// <summary>
    /// Declares the license and version faults but not ModifyExternalAssignmentServiceFault, so
    /// that fault cannot reach clients in typed form from this operation. cloneAsTemplate is a
    /// positional bool after two sequences.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    SetUserAssignmentsResultDataContract CloneWorkShiftAssignmentsAndUserAssignments(WorkShiftDataContract workShift, IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments, IEnumerable<UserAssignmentLiteDataContract> userAssignments, bool cloneAsTemplate);

    /// <summary>
    /// Takes the whole work shift contract rather than an id and returns the same result type as
    /// the other assignment writes.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    SetUserAssignmentsResultDataContract ClearWorkShiftAssignments(WorkShiftDataContract workShift);

    /// <summary>
    /// Takes a single AssignmentsDataContract from the CombinedAssignments namespace and declares
    /// the widest fault list in the region, including ItemNotFoundServiceFault, so clients should
    /// expect any of these five typed faults.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [FaultContract(typeof(InvalidUserAssignmentServiceFault))]
    [FaultContract(typeof(ItemNotFoundServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    SetUserAssignmentsResultDataContract AddDeleteReplaceCombinedAssignments(AssignmentsDataContract assignments);
    #endregion UserAssignment

    #region WorkShift

    /// <summary>
    /// Declares no fault contracts, so any failure reaches clients without typed fault detail. It
    /// is tagged UserAssignmentCreate and takes only an assignment area id.
    /// </summary>
    [OperationContract]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentCreate))]
    void ClearWorkShiftAssignmentsByAssignmentArea(int assignmentAreaId);


    /// <summary>
    /// Tagged WorkShiftRead and declares no fault contracts, unlike most reads in this contract.
    /// </summary>
    [OperationContract]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftRead))]
    WorkShiftDataContract GetActiveWorkShiftByOrganization(int orgId);
    #endregion WorkShift

    #region Assignment
    /// <summary>
    /// Activation operations declare EventManagerCommunicationServiceFault and
    /// ModuleOperationServiceFault in addition to the version and external-assignment faults; the
    /// Guid is sent with the work shift id and the bool result is the only success signal in the
    /// reply.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(EventManagerCommunicationServiceFault))]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentActivate))]
    bool ActivateAssignments(int workShiftId, System.Guid userAssignmentsVersion);
    #endregion Assignment

    #region Team
    /// <summary>
    /// Team reads are tagged with the TeamRead function name and declare only the license fault.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamRead))]
    TeamDataContract GetTeam(int teamId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamRead))]
    IEnumerable<TeamDataContract> GetTeamsByAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamRead))]
    IEnumerable<TeamDataContract> GetTeamsBySite(int siteId);

    /// <summary>
    /// The WithOptionalIcon variants use TeamWithOptionalIconDataContract instead of
    /// TeamDataContract and are separate operations, so clients choose the contract type by calling
    /// the matching operation.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamRead))]
    TeamWithOptionalIconDataContract GetTeamWithOptionalIcon(int teamId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamRead))]
    IEnumerable<TeamWithOptionalIconDataContract> GetTeamsWithOptionalIconsByAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamRead))]
    IEnumerable<TeamWithOptionalIconDataContract> GetTeamsWithOptionalIconsBySite(int siteId);

    /// <summary>
    /// The plain AddTeam declares only the license fault, while AddTeamWithOptionalIcon below also
    /// declares the uniqueness and call id faults.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamCreate))]
    TeamDataContract AddTeam(TeamDataContract team);

    /// <summary>
    /// Declares four extra typed faults besides the license fault, so clients can tell each of them
    /// apart by catching FaultException of that type.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(PropertyNotUniqueServiceFault))]
    [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
    [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
    [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamCreate))]
    TeamWithOptionalIconDataContract AddTeamWithOptionalIcon(TeamWithOptionalIconDataContract team);

    /// <summary>
    /// Like AddTeam, the plain update declares only the license fault; the icon variant below
    /// carries the extra fault list.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamUpdate))]
    TeamDataContract UpdateTeam(TeamDataContract team);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(PropertyNotUniqueServiceFault))]
    [FaultContract(typeof(CallIdOccupiedByMessagingGroupServiceFault))]
    [FaultContract(typeof(CallIdOccupiedByUserServiceFault))]
    [FaultContract(typeof(PrefixCallIdCollisionServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamUpdate))]
    TeamWithOptionalIconDataContract UpdateTeamWithOptionalIcon(TeamWithOptionalIconDataContract team);

    /// <summary>
    /// Deleting a team declares TeamInUseServiceFault rather than the DeleteProhibitedServiceFault
    /// used by the assignment area deletes.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(TeamInUseServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.TeamDelete))]
    void DeleteTeam(int teamId);
    #endregion Team

    #region Private

    /// <summary>
    /// Despite the region name, these are ordinary operation contracts exposed on the endpoint like
    /// the others. None declares a fault contract.
    /// </summary>
    [OperationContract]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.UserAssignmentRead))]
    UnitAssignmentReportDataContract GetAssignmentReportForUnit(int orgId);

    /// <summary>
    /// Tagged AssignmentAreaRead, while the report operation above uses UserAssignmentRead and the
    /// next one uses WorkShiftRead.
    /// </summary>
    [OperationContract]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaRead))]
    bool CheckUnitUsesAssign(int orgId);

    /// <summary>
    /// DateTime values are serialized with their Kind: a Local value is sent with the caller's
    /// offset, a Utc value with a Z suffix and an Unspecified value with neither, so the same clock
    /// time can mean different instants on the server.
    /// </summary>
    [OperationContract]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftRead))]
    bool CheckIfAnyOrganizationHasWorkShifts(IEnumerable<int> organizationIds, System.DateTime checkFrom);

    #endregion Private

    #region Job
    /// <summary>
    /// Shift job reads are tagged WorkShiftRead, while the add and remove operations below use the
    /// WorkShiftTemplateCreate and WorkShiftTemplateDelete function names.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftRead))]
    JobDataContract GetShiftJobForWorkShift(int workshiftId);

    /// <summary>
    /// Returns void, so a caller sees success only as the absence of a fault; the created job must
    /// be read with GetShiftJobForWorkShift.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftTemplateCreate))]
    void AddShiftJobForWorkShift(int workshiftId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftTemplateDelete))]
    void RemoveShiftJobForWorkShift(int workshiftId);

    /// <summary>
    /// Area-wide counterpart of GetShiftJobForWorkShift, returning a sequence instead of a single
    /// job.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftRead))]
    IEnumerable<JobDataContract> GetShiftJobsForAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftTemplateCreate))]
    void AddShiftJobsForAssignmentArea(int assignmentAreaId);

    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftTemplateDelete))]
    void RemoveShiftJobsForAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Returns only a bool, with the same WorkShiftRead tag as the other job reads.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.WorkShiftRead))]
    bool AssignmentAreaHasActiveShiftJobs(int assignmentAreaId);
    #endregion

    /// <summary>
    /// Activate the assignments for the current WorkShift for the given assignment area.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(EventManagerCommunicationServiceFault))]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [FaultContract(typeof(CurrentWorkshiftMissingServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentActivate))]
    bool ActivateAssignmentsForCurrentWorkShift(int assignmentAreaId);

    /// <summary>
    /// Declares the same six faults as ActivateAssignmentsForCurrentWorkShift above, including
    /// CurrentWorkshiftMissingServiceFault, and also takes only an assignment area id with no
    /// version Guid.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(EventManagerCommunicationServiceFault))]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [FaultContract(typeof(CurrentWorkshiftMissingServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentActivate))]
    bool ApplyCatchNetChanges(int assignmentAreaId);

    /// <summary>
    /// Returns an int rather than a bool and takes a DateTime cut-off; the Kind rules noted for
    /// CheckIfAnyOrganizationHasWorkShifts apply to beforeWhen as well.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [FaultContract(typeof(CurrentWorkshiftMissingServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentActivate))]
    int ClearPastWorkshiftsByAssignmentArea(int assignmentAreaId, System.DateTime beforeWhen);

    /// <summary>
    /// Declares no fault contracts and is tagged AssignmentAreaUpdate; both ids are ints, so
    /// swapping source and destination still compiles.
    /// </summary>
    [OperationContract]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaUpdate))]
    IEnumerable<AssignmentRoleDataContract> CopyAssignmentRolesFromOrganization(int sourceOrgId, int destOrgId);

    /// <summary>
    /// Same shape, claim and lack of fault contracts as CopyAssignmentRolesFromOrganization; only
    /// the operation name differs.
    /// </summary>
    [OperationContract]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentAreaUpdate))]
    IEnumerable<AssignmentRoleDataContract> CopyGeneralRolesFromOrganization(int sourceOrgId, int destOrgId);

    /// <summary>
    /// Extends ActivateAssignments with two trailing bools whose C# defaults of false, like other
    /// defaults here, exist only for callers using this interface directly; proxies generated from
    /// metadata must pass both.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(EventManagerCommunicationServiceFault))]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentActivate))]
    bool ActivateAssignmentsWithShiftOverlap(int workShiftId, System.Guid userAssignmentsVersion, bool ignoreShiftOverlap = false,
                                             bool clearShiftOverlapItems = false);

    /// <summary>
    /// Takes the same work shift id and version Guid as ActivateAssignments and declares the same
    /// five faults, returning a bool.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(EventManagerCommunicationServiceFault))]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim(@"urn:claim:unite/service", nameof(UserAssignmentFunction.AssignmentActivate))]
    bool EndShiftOverlap(int workShiftId, System.Guid userAssignmentsVersion);
  }
}
