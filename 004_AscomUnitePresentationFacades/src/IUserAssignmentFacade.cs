/*
 * Declares the contract a presentation layer uses to read and change assignment areas, roles,
 * event levels, user and work-shift assignments, teams and shift jobs, identified by integer ids.
 * Every member except the exception check returns a Task, so callers await each call. The
 * interface fixes no order between calls and holds no state of its own. Most writing members take
 * an optional Func<Exception, bool> that defaults to null, so callers may leave it out.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Implementations must supply every member below. The regions only group members for reading
    /// and have no effect on the contract.
    /// </summary>
    public interface IUserAssignmentFacade
    {
        /// <summary>
        /// This is the only synchronous member. It takes an exception value and returns a
        /// FacadeExceptionInformation directly rather than a Task, so it can be called inside a
        /// catch block without awaiting.
        /// </summary>
        FacadeExceptionInformation CheckForKnownExceptions(Exception exception);

        #region Assignment area methods
        Task<AssignmentAreaModel> GetAssignmentArea(int assignmentAreaId);
        Task<AssignmentRoleModel> GetAssignmentRole(int assignmentRoleId);
        Task<IEnumerable<AssignmentRoleModel>> GetAssignmentRolesByAssignmentArea(int assignmentAreaId);
        Task<IEnumerable<AssignmentRoleModel>> GetAssignmentRolesByAssignmentAreaEx(int assignmentAreaId);
        Task<IEnumerable<EventLevelModel>> GetEventLevelsByAssignmentArea(int assignmentAreaId);
        /// <summary>
        /// Despite the Clear name, this returns a sequence of EventLevelModel. The area id comes
        /// first and the event id second; both are int, so swapped arguments still compile.
        /// </summary>
        Task<IEnumerable<EventLevelModel>> ClearEventLevelsByEventIdAndAssignmentArea(int assignmentAreaId, int eventId);
        Task<EventLevelModel> GetEventLevel(int eventLevelId);
        Task<AssignmentAreaModel> GetAssignmentAreaByOrganization(int organizationId);
        Task<IEnumerable<AssignmentAreaModel>> GetAssignmentAreasByOrganizations(ICollection<int> organizationIds);
        Task<IEnumerable<OrganizationModel>> GetOrganizationsWithAssignmentAreaBySite(int siteId);
        Task<IEnumerable<OrganizationModel>> GetOrganizationsWithAssignmentAreaAndWorkShiftTemplatesBySite(int siteId);
        Task<IEnumerable<AssignmentAreaModel>> GetAssignmentAreasBySite(int siteId, bool withTemplateItems);
        /// <summary>
        /// The type of the error parameter is fixed here as Func&lt;Exception, bool&gt;. What a
        /// true or false return means, and what passing null changes, is left to each
        /// implementation.
        /// </summary>
        Task<AssignmentAreaModel> AddAssignmentArea(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null);
        Task<AssignmentAreaModel> AddAssignmentAreaWithTeamNone(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null);
        /// <summary>
        /// Unlike the single-item AddAssignmentAreaWithTeamNone above, this batch form returns a
        /// plain Task, so no created models come back to the caller.
        /// </summary>
        Task AddAssignmentAreasWithTeamNone(IEnumerable<AssignmentAreaModel> assignmentAreas, Func<Exception, bool> error = null);
        Task<AssignmentRoleModel> AddAssignmentRole(AssignmentRoleModel assignmentRole, Func<Exception, bool> error = null);
        /// <summary>
        /// Both copy methods take the source organization id first and the destination second.
        /// Because both are int, swapping them compiles without any warning.
        /// </summary>
        Task<IEnumerable<AssignmentRoleModel>> CopyAssignmentRolesFromOrganization(int sourceOrgId, int destOrgId, Func<Exception, bool> error = null);
        Task<IEnumerable<AssignmentRoleModel>> CopyGeneralRolesFromOrganization(int sourceOrgId, int destOrgId, Func<Exception, bool> error = null);
        Task<IEnumerable<AssignmentRoleModel>> AddAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoles, Func<Exception, bool> error = null);
        Task<EventLevelModel> AddEventLevel(EventLevelModel eventLevel, Func<Exception, bool> error = null);
        Task<AssignmentAreaModel> UpdateAssignmentArea(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null);
        Task<AssignmentRoleModel> UpdateAssignmentRole(AssignmentRoleModel assignmentRole, Func<Exception, bool> error = null);
        Task<IEnumerable<AssignmentRoleModel>> UpdateAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoles, Func<Exception, bool> error = null);
        Task<EventLevelModel> UpdateEventLevel(EventLevelModel eventLevel, Func<Exception, bool> error = null);
        /// <summary>
        /// Like the update methods, this takes and returns a whole AssignmentAreaModel rather than
        /// an id.
        /// </summary>
        Task<AssignmentAreaModel> ResetAssignmentArea(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null);
        Task ClearWorkShiftAssignmentsByAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null);
        Task DeleteAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null);
        Task DeleteAssignmentRole(int assignmentRoleId, Func<Exception, bool> error = null);
        Task DeleteAssignmentRoles(IEnumerable<int> assignmentRoleIds, Func<Exception, bool> error = null);
        Task DeleteEventLevel(int eventLevelId, Func<Exception, bool> error = null);
        Task DeleteAssignmentAreas(IEnumerable<int> assignmentAreaIds, Func<Exception, bool> error = null);
        #endregion

        #region User assignment methods
        /// <summary>
        /// None of the read methods in this region takes an error callback parameter.
        /// </summary>
        Task<GetUserAssignmentsLiteResultModel> GetUserAssignmentsLiteByWorkShift(int workShiftId);
        /// <summary>
        /// The result pairs two sequences in a Tuple: Item1 holds WorkShiftAssignmentSmallModel
        /// values and Item2 holds UserAssignmentLiteModel values. isBase and getActive are
        /// independent flags, so four combinations can be requested.
        /// </summary>
        Task<Tuple<IEnumerable<WorkShiftAssignmentSmallModel>, IEnumerable<UserAssignmentLiteModel>>> GetAssignmentsByOrganizationAndWorkShiftKind(int organizationId, WorkShiftKind workShiftKind, bool isBase, bool getActive);
        Task<ActiveAssignmentsResultModel> GetActiveAssignmentsByAssignmentArea(int assignmentAreaId);
        Task<ActiveAssignmentsResultModel> GetActiveWorkShiftAssignmentsByAssignmentArea(int assignmentAreaId);
        /// <summary>
        /// Both Set methods take the same work shift, user assignments and location ids and return
        /// SetUserAssignmentsResultModel, so a caller can switch between them without changing
        /// arguments.
        /// </summary>
        Task<SetUserAssignmentsResultModel> SetUserAssignments(WorkShiftModel workShift, IEnumerable<UserAssignmentLiteModel> userAssignments, IEnumerable<int> locationIds, Func<Exception, bool> error = null);
        Task<SetUserAssignmentsResultModel> SetUserAssignmentsWithAutoWorkShiftUpdates(WorkShiftModel workShift, IEnumerable<UserAssignmentLiteModel> userAssignments, IEnumerable<int> locationIds, Func<Exception, bool> error = null);
        /// <summary>
        /// cloneAsTemplate is the only switch in this signature. Both work-shift assignments and
        /// user assignments are passed alongside the target work shift.
        /// </summary>
        Task<SetUserAssignmentsResultModel> CloneWorkShiftAssignmentsAndUserAssignments(WorkShiftModel workShift, IEnumerable<WorkShiftAssignmentModel> workShiftAssignments, IEnumerable<UserAssignmentLiteModel> userAssignments, bool cloneAsTemplate, Func<Exception, bool> error = null);
        Task<SetUserAssignmentsResultModel> ClearAssignments(WorkShiftModel workShift, Func<Exception, bool> error = null);
        /// <summary>
        /// Besides the work-shift id, activation takes a Guid named userAssignmentsVersion, so
        /// callers must hold that value before calling. The result is a bool rather than a model.
        /// </summary>
        Task<bool> ActivateAssignments(int workShiftId, Guid userAssignmentsVersion, Func<Exception, bool> error = null);
        Task<bool> ActivateAssignmentsForCurrentWorkShift(int assignmentAreaId, Func<Exception, bool> error = null);
        Task<bool> ApplyCatchNetChanges(int assignmentAreaId, Func<Exception, bool> error = null);
        #endregion

        /// <summary>
        /// Team methods come in two shapes, TeamModel and TeamWithOptionalIconModel, each with get,
        /// add and update forms. DeleteTeam is shared by both shapes and takes only the team id.
        /// </summary>
        Task<TeamModel> GetTeam(int teamId);
        Task<IEnumerable<TeamModel>> GetTeamsByAssignmentArea(int assignmentAreaId);
        Task<TeamWithOptionalIconModel> GetTeamWithOptionalIcon(int teamId);
        Task<IEnumerable<TeamWithOptionalIconModel>> GetTeamsWithOptionalIconsByAssignmentArea(int assignmentAreaId);
        Task<TeamModel> AddTeam(TeamModel team, Func<Exception, bool> error = null);
        Task<TeamWithOptionalIconModel> AddTeamWithOptionalIcon(TeamWithOptionalIconModel team, Func<Exception, bool> error = null);
        Task<TeamModel> UpdateTeam(TeamModel team, Func<Exception, bool> error = null);
        Task<TeamWithOptionalIconModel> UpdateTeamWithOptionalIcon(TeamWithOptionalIconModel team, Func<Exception, bool> error = null);
        Task DeleteTeam(int teamId, Func<Exception, bool> error = null);
        Task<IEnumerable<TeamModel>> GetTeamsBySite(int siteId);
        Task<IEnumerable<TeamWithOptionalIconModel>> GetTeamsWithOptionalIconsBySite(int siteId);

        /// <summary>
        /// These unit-level checks are keyed by orgId, an organization id, not by an assignment
        /// area id.
        /// </summary>
        Task<UnitAssignmentReportModel> GetAssignmentReportForUnit(int orgId);
        Task<bool> CheckUnitUsesAssign(int orgId);
        /// <summary>
        /// This takes a collection of organization ids and a DateTime start, and answers with one
        /// bool for the whole set rather than one per organization.
        /// </summary>
        Task<bool> CheckIfAnyOrganizationHasWorkShifts(IEnumerable<int> organizationIds, DateTime checkFrom);
        Task<JobModel> GetShiftJobForWorkShift(int workshiftId, Func<Exception, bool> error = null);
        Task AddShiftJobForWorkShift(int workshiftId, Func<Exception, bool> error = null);
        Task RemoveShiftJobForWorkShift(int workshiftId, Func<Exception, bool> error = null);
        Task<IEnumerable<JobModel>> GetShiftJobsForAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null);
        Task AddShiftJobsForAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null);
        Task RemoveShiftJobsForAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null);
        Task<bool> AssignmentAreaHasActiveShiftJobs(int assignmentAreaId, Func<Exception, bool> error = null);
        /// <summary>
        /// Unlike the other delete and clear methods, which return a plain Task, this one returns
        /// an int. beforeWhen is a DateTime bound passed together with the area id.
        /// </summary>
        Task<int> ClearPastWorkshiftsByAssignmentArea(int assignmentAreaId, DateTime beforeWhen, Func<Exception, bool> error = null);
    }
}
