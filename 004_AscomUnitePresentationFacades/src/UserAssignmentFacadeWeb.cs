/*
 * Wraps the begin/end operations of a user assignment service client in tasks, converting between
 * presentation models and service data contracts in both directions. Each service method hands
 * FromAsync two lambdas. The first receives the client and a callback and starts the remote call,
 * converting any model arguments with the matching converter. The second receives the client and
 * the async result, finishes the call and converts the returned contract back to a model. Many
 * methods, mostly those that add, update, delete, clear or activate, also take an optional error
 * callback that is forwarded to FromAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Facades.Converters;
using System.Threading.Tasks;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// The generic argument fixes the service contract whose Begin/End pairs the lambdas below
    /// call, and the base type supplies FromAsync and the client it passes to them.
    /// </summary>
    public class UserAssignmentFacadeWeb : FacadeWeb<IUserAssignmentServiceAsync>, IUserAssignmentFacade
    {
        /// <summary>
        /// The relative URI is handed to the base constructor; it is the only place this class
        /// names the service path.
        /// </summary>
        public UserAssignmentFacadeWeb()
            : base(new Uri("Services/UserAssignmentServiceHost.svc", UriKind.Relative))
        {
        }

        /// <summary>
        /// Defers entirely to the base check: a non-null result from the base is returned as is,
        /// and any other case yields null, so this facade recognizes no exceptions beyond those the
        /// base knows.
        /// </summary>
        public override FacadeExceptionInformation CheckForKnownExceptions(Exception exception)
        {
            var information = base.CheckForKnownExceptions(exception);

            if (information != null)
                return information;

            return null;
        }
		
        
		/// <summary>
		/// Reads one assignment area by id; the end lambda converts the returned contract with
		/// AssignmentAreaConverter, so callers get a model and not the raw contract.
		/// </summary>
		public virtual Task<AssignmentAreaModel> GetAssignmentArea(int assignmentAreaId)
        {
            return FromAsync<AssignmentAreaModel>(
                (client, callback) => client.BeginGetAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => AssignmentAreaConverter.Convert(client.EndGetAssignmentArea(asyncResult)));
        }

        /// <summary>
        /// Same pattern as GetAssignmentArea, with AssignmentRoleConverter applied to the returned
        /// role.
        /// </summary>
        public Task<AssignmentRoleModel> GetAssignmentRole(int assignmentRoleId)
        {
            return FromAsync<AssignmentRoleModel>(
                (client, callback) => client.BeginGetAssignmentRole(assignmentRoleId, callback, null),
                (client, asyncResult) => AssignmentRoleConverter.Convert(client.EndGetAssignmentRole(asyncResult)));
        }

        /// <summary>
        /// ToList copies the service result into a list, and Select then projects it. That
        /// projection is deferred, so the converter runs each time the returned sequence is
        /// enumerated, not when the task completes. If the service returns 3 roles and the caller
        /// enumerates the result twice, the converter is called 6 times.
        /// </summary>
        public Task<IEnumerable<AssignmentRoleModel>> GetAssignmentRolesByAssignmentArea(int assignmentAreaId)
        {
            return FromAsync<IEnumerable<AssignmentRoleModel>>(
                (client, callback) => client.BeginGetAssignmentRolesByAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndGetAssignmentRolesByAssignmentArea(asyncResult).ToList().Select(item => AssignmentRoleConverter.Convert(item)));
        }

        /// <summary>
        /// Differs from the method above only in calling the Ex variant of the service operation;
        /// the result handling, including the deferred conversion, is the same.
        /// </summary>
        public Task<IEnumerable<AssignmentRoleModel>> GetAssignmentRolesByAssignmentAreaEx(int assignmentAreaId)
        {
            return FromAsync<IEnumerable<AssignmentRoleModel>>(
                (client, callback) => client.BeginGetAssignmentRolesByAssignmentAreaEx(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndGetAssignmentRolesByAssignmentAreaEx(asyncResult).ToList().Select(item => AssignmentRoleConverter.Convert(item)));
        }

        /// <summary>
        /// Event levels are converted lazily in the same way, so callers that enumerate more than
        /// once may want to materialize the sequence first.
        /// </summary>
        public Task<IEnumerable<EventLevelModel>> GetEventLevelsByAssignmentArea(int assignmentAreaId)
        {
            return FromAsync<IEnumerable<EventLevelModel>>(
                (client, callback) => client.BeginGetEventLevelsByAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndGetEventLevelsByAssignmentArea(asyncResult).ToList().Select(item => EventLevelConverter.Convert(item)));
        }
        /// <summary>
        /// The area id goes to the service first and the event id second, matching the parameter
        /// order here. Unlike the other add, update, clear and delete calls in this class, this one
        /// takes no error callback. It returns the resulting event levels, converted lazily.
        /// </summary>
        public Task<IEnumerable<EventLevelModel>> ClearEventLevelsByEventIdAndAssignmentArea(int assignmentAreaId, int eventId)
        {
            return FromAsync<IEnumerable<EventLevelModel>>(
              (client, callback) => client.BeginClearEventLevelsByEventIdAndAssignmentArea(assignmentAreaId, eventId, callback, null),
              (client, asyncResult) => client.EndClearEventLevelsByEventIdAndAssignmentArea(asyncResult).ToList().Select(item => EventLevelConverter.Convert(item)));
        }
        /// <summary>
        /// Reads a single event level by id and converts it with EventLevelConverter.
        /// </summary>
        public Task<EventLevelModel> GetEventLevel(int eventLevelId)
        {
            return FromAsync<EventLevelModel>(
                (client, callback) => client.BeginGetEventLevel(eventLevelId, callback, null),
                (client, asyncResult) => EventLevelConverter.Convert(client.EndGetEventLevel(asyncResult)));
        }
        /// <summary>
        /// Looks up the assignment area attached to one organization; the method is virtual, so a
        /// subclass can replace the lookup.
        /// </summary>
        public virtual Task<AssignmentAreaModel> GetAssignmentAreaByOrganization(int organizationId)
        {
            return FromAsync<AssignmentAreaModel>(
                (client, callback) => client.BeginGetAssignmentAreaByOrganization(organizationId, callback, null),
                (client, asyncResult) => AssignmentAreaConverter.Convert(client.EndGetAssignmentAreaByOrganization(asyncResult)));
        }

        /// <summary>
        /// The id collection is passed to the client unchanged, and the returned areas are listed
        /// and then converted lazily.
        /// </summary>
        public virtual Task<IEnumerable<AssignmentAreaModel>> GetAssignmentAreasByOrganizations(ICollection<int> organizationIds)
        {
            return FromAsync<IEnumerable<AssignmentAreaModel>>(
                (client, callback) => client.BeginGetAssignmentAreasByOrganizations(organizationIds, callback, null),
                (client, asyncResult) => client.EndGetAssignmentAreasByOrganizations(asyncResult).ToList().Select(item => AssignmentAreaConverter.Convert(item)));
        }

        /// <summary>
        /// Unlike the role and event-level reads, there is no ToList here, so Select runs directly
        /// over what the end call returns; the conversion is still deferred until enumeration.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationModel>> GetOrganizationsWithAssignmentAreaBySite(int siteId)
        {
            return FromAsync<IEnumerable<OrganizationModel>>(
                (client, callback) => client.BeginGetOrganizationsWithAssignmentAreaBySite(siteId, callback, null),
                (client, asyncResult) => client.EndGetOrganizationsWithAssignmentAreaBySite(asyncResult).Select(item => OrganizationConverter.Convert(item)));
        }

        /// <summary>
        /// Same as the method above but calls the operation that also carries work shift templates;
        /// both results are converted by OrganizationConverter.
        /// </summary>
        public virtual Task<IEnumerable<OrganizationModel>> GetOrganizationsWithAssignmentAreaAndWorkShiftTemplatesBySite(int siteId)
        {
            return FromAsync<IEnumerable<OrganizationModel>>(
                (client, callback) => client.BeginGetOrganizationsWithAssignmentAreaAndWorkShiftTemplatesBySite(siteId, callback, null),
                (client, asyncResult) => client.EndGetOrganizationsWithAssignmentAreaAndWorkShiftTemplatesBySite(asyncResult).Select(item => OrganizationConverter.Convert(item)));
        }

        /// <summary>
        /// withTemplateItems is forwarded as is to the service, and the areas come back converted
        /// lazily by AssignmentAreaConverter.
        /// </summary>
        public virtual Task<IEnumerable<AssignmentAreaModel>> GetAssignmentAreasBySite(int siteId, bool withTemplateItems)
        {
            return FromAsync<IEnumerable<AssignmentAreaModel>>(
                (client, callback) => client.BeginGetAssignmentAreasBySite(siteId, withTemplateItems, callback, null),
                (client, asyncResult) => client.EndGetAssignmentAreasBySite(asyncResult).Select(item => AssignmentAreaConverter.Convert(item)));
        }

        /// <summary>
        /// The model is converted to a contract inside the begin lambda, so any conversion failure
        /// surfaces when FromAsync runs that lambda. The service's returned area is converted back
        /// and returned, separate from the model passed in. When an error callback is given, it is
        /// forwarded to FromAsync.
        /// </summary>
        public virtual Task<AssignmentAreaModel> AddAssignmentArea(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null)
        {
            return FromAsync<AssignmentAreaModel>(
                (client, callback) => client.BeginAddAssignmentArea(AssignmentAreaConverter.Convert(assignmentArea), callback, null),
                (client, asyncResult) => AssignmentAreaConverter.Convert(client.EndAddAssignmentArea(asyncResult)),
                error);
        }

        /// <summary>
        /// Same as AddAssignmentArea, but calls the TeamNone variant of the add operation.
        /// </summary>
        public virtual Task<AssignmentAreaModel> AddAssignmentAreaWithTeamNone(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null)
        {
            return FromAsync<AssignmentAreaModel>(
                (client, callback) => client.BeginAddAssignmentAreaWithTeamNone(AssignmentAreaConverter.Convert(assignmentArea), callback, null),
                (client, asyncResult) => AssignmentAreaConverter.Convert(client.EndAddAssignmentAreaWithTeamNone(asyncResult)),
                error);
        }

        /// <summary>
        /// Uses the non-generic FromAsync because the end call returns nothing. The input is
        /// projected with a deferred Select, so each area is converted only as the sequence handed
        /// to the client is enumerated. A null assignmentAreas makes Select throw
        /// ArgumentNullException when the begin lambda runs.
        /// </summary>
        public virtual Task AddAssignmentAreasWithTeamNone(IEnumerable<AssignmentAreaModel> assignmentAreas, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddAssignmentAreasWithTeamNone(assignmentAreas.Select(a => AssignmentAreaConverter.Convert(a)), callback, null),
                (client, asyncResult) => client.EndAddAssignmentAreasWithTeamNone(asyncResult),
                error);
        }

        /// <summary>
        /// Adds a single role and returns the role the service sends back, converted.
        /// </summary>
        public Task<AssignmentRoleModel> AddAssignmentRole(AssignmentRoleModel assignmentRole, Func<Exception, bool> error = null)
        {
            return FromAsync<AssignmentRoleModel>(
                (client, callback) => client.BeginAddAssignmentRole(AssignmentRoleConverter.Convert(assignmentRole), callback, null),
                (client, asyncResult) => AssignmentRoleConverter.Convert(client.EndAddAssignmentRole(asyncResult)),
                error);
        }

        /// <summary>
        /// Both directions use a deferred Select. The input roles are converted as the client
        /// enumerates them, and the returned roles are converted each time the caller enumerates
        /// the result.
        /// </summary>
        public Task<IEnumerable<AssignmentRoleModel>> AddAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoles, Func<Exception, bool> error = null)
        {
            return FromAsync<IEnumerable<AssignmentRoleModel>>(
                (client, callback) => client.BeginAddAssignmentRoles(assignmentRoles.Select(ar => AssignmentRoleConverter.Convert(ar)), callback, null),
                (client, asyncResult) => client.EndAddAssignmentRoles(asyncResult).Select(ar => AssignmentRoleConverter.Convert(ar)),
                error);
        }


        /// <summary>
        /// Adds a single event level, converted in and out with EventLevelConverter.
        /// </summary>
        public Task<EventLevelModel> AddEventLevel(EventLevelModel eventLevel, Func<Exception, bool> error = null)
        {
            return FromAsync<EventLevelModel>(
                (client, callback) => client.BeginAddEventLevel(EventLevelConverter.Convert(eventLevel), callback, null),
                (client, asyncResult) => EventLevelConverter.Convert(client.EndAddEventLevel(asyncResult)),
                error);
        }

        /// <summary>
        /// Sends the whole converted area and returns the service's copy, converted back.
        /// </summary>
        public virtual Task<AssignmentAreaModel> UpdateAssignmentArea(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null)
        {
            return FromAsync<AssignmentAreaModel>(
                (client, callback) => client.BeginUpdateAssignmentArea(AssignmentAreaConverter.Convert(assignmentArea), callback, null),
                (client, asyncResult) => AssignmentAreaConverter.Convert(client.EndUpdateAssignmentArea(asyncResult)),
                error);
        }

        /// <summary>
        /// Updates a role, with the same shape as UpdateAssignmentArea.
        /// </summary>
        public Task<AssignmentRoleModel> UpdateAssignmentRole(AssignmentRoleModel assignmentRole, Func<Exception, bool> error = null)
        {
            return FromAsync<AssignmentRoleModel>(
                (client, callback) => client.BeginUpdateAssignmentRole(AssignmentRoleConverter.Convert(assignmentRole), callback, null),
                (client, asyncResult) => AssignmentRoleConverter.Convert(client.EndUpdateAssignmentRole(asyncResult)),
                error);
        }

        /// <summary>
        /// This batch update mirrors AddAssignmentRoles, including the deferred conversion on both
        /// sides.
        /// </summary>
        public Task<IEnumerable<AssignmentRoleModel>> UpdateAssignmentRoles(IEnumerable<AssignmentRoleModel> assignmentRoles, Func<Exception, bool> error = null)
        {
            return FromAsync<IEnumerable<AssignmentRoleModel>>(
                (client, callback) => client.BeginUpdateAssignmentRoles(assignmentRoles.Select(ar => AssignmentRoleConverter.Convert(ar)), callback, null),
                (client, asyncResult) => client.EndUpdateAssignmentRoles(asyncResult).Select(ar => AssignmentRoleConverter.Convert(ar)),
                error);
        }

        /// <summary>
        /// Updates an event level, converted in and out.
        /// </summary>
        public Task<EventLevelModel> UpdateEventLevel(EventLevelModel eventLevel, Func<Exception, bool> error = null)
        {
            return FromAsync<EventLevelModel>(
                (client, callback) => client.BeginUpdateEventLevel(EventLevelConverter.Convert(eventLevel), callback, null),
                (client, asyncResult) => EventLevelConverter.Convert(client.EndUpdateEventLevel(asyncResult)),
                error);
        }

        /// <summary>
        /// Takes a full area model rather than an id, and returns the area as the service sends it
        /// back.
        /// </summary>
        public virtual Task<AssignmentAreaModel> ResetAssignmentArea(AssignmentAreaModel assignmentArea, Func<Exception, bool> error = null)
        {
            return FromAsync<AssignmentAreaModel>(
                (client, callback) => client.BeginResetAssignmentArea(AssignmentAreaConverter.Convert(assignmentArea), callback, null),
                (client, asyncResult) => AssignmentAreaConverter.Convert(client.EndResetAssignmentArea(asyncResult)),
                error);
        }

        /// <summary>
        /// Passes the error callback both to FromAsync and as the state object of the begin call,
        /// where the other methods pass null. The end call returns nothing, so the task carries no
        /// result.
        /// </summary>
        public virtual Task ClearWorkShiftAssignmentsByAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginClearWorkShiftAssignmentsByAssignmentArea(assignmentAreaId, callback, error),
                (client, asyncResult) => client.EndClearWorkShiftAssignmentsByAssignmentArea(asyncResult),
                error);
        }

        /// <summary>
        /// Deletes an area by id with no result; the error callback goes to FromAsync.
        /// </summary>
        public virtual Task DeleteAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndDeleteAssignmentArea(asyncResult),
                error);
        }

        /// <summary>
        /// Deletes a role by id, with the same shape as DeleteAssignmentArea.
        /// </summary>
        public Task DeleteAssignmentRole(int assignmentRoleId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteAssignmentRole(assignmentRoleId, callback, null),
                (client, asyncResult) => client.EndDeleteAssignmentRole(asyncResult),
                error);
        }

        /// <summary>
        /// The id sequence is handed to the client unchanged, with no conversion.
        /// </summary>
        public Task DeleteAssignmentRoles(IEnumerable<int> assignmentRoleIds, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteAssignmentRoles(assignmentRoleIds, callback, null),
                (client, asyncResult) => client.EndDeleteAssignmentRoles(asyncResult),
                error);
        }


        /// <summary>
        /// Deletes an event level by id; there is no result.
        /// </summary>
        public Task DeleteEventLevel(int eventLevelId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteEventLevel(eventLevelId, callback, null),
                (client, asyncResult) => client.EndDeleteEventLevel(asyncResult),
                error);
        }

        /// <summary>
        /// Deletes areas in a batch; the ids are passed through as given.
        /// </summary>
        public virtual Task DeleteAssignmentAreas(IEnumerable<int> assignmentAreaIds, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteAssignmentAreas(assignmentAreaIds, callback, null),
                (client, asyncResult) => client.EndDeleteAssignmentAreas(asyncResult),
                error);
        }

        /// <summary>
        /// Reads the lite assignments for one work shift and converts the whole result object with
        /// GetUserAssignmentsLiteResultConverter.
        /// </summary>
        public virtual Task<GetUserAssignmentsLiteResultModel> GetUserAssignmentsLiteByWorkShift(int workShiftId)
        {
            return FromAsync<GetUserAssignmentsLiteResultModel>(
                (client, callback) => client.BeginGetUserAssignmentsLiteByWorkShift(workShiftId, callback, null),
                (client, asyncResult) => GetUserAssignmentsLiteResultConverter.Convert(client.EndGetUserAssignmentsLiteByWorkShift(asyncResult)));
        }

        /// <summary>
        /// Returns a tuple whose first item holds the work shift assignments and whose second holds
        /// the user assignments. The workShiftKind cast to the data contract enum maps by numeric
        /// value, so the two enums must keep matching member values; for example, a member with
        /// value 1 becomes the contract member with value 1.
        /// </summary>
        public virtual Task<Tuple<IEnumerable<WorkShiftAssignmentSmallModel>, IEnumerable<UserAssignmentLiteModel>>> GetAssignmentsByOrganizationAndWorkShiftKind(int organizationId, WorkShiftKind workShiftKind, bool isBase, bool getActive)
        {
            return FromAsync<Tuple<IEnumerable<WorkShiftAssignmentSmallModel>, IEnumerable<UserAssignmentLiteModel>>>(
                (client, callback) => client.BeginGetAssignmentsByOrganizationAndWorkShiftKind(organizationId, (WorkShiftKindDataContract)workShiftKind, isBase, getActive, callback, null),
                (client, asyncResult) => 
                {
                    // The response is read once and both of its lists are projected from it, so
                    // both tuple items come from one service call.
                    var res = client.EndGetAssignmentsByOrganizationAndWorkShiftKind(asyncResult);

                    // Both items are deferred Select projections. If the service returns 2 work
                    // shift assignments and 3 user assignments, the tuple holds sequences of 2 and
                    // 3 models, converted only when enumerated.
                    return new Tuple<IEnumerable<WorkShiftAssignmentSmallModel>, IEnumerable<UserAssignmentLiteModel>>(
                        res.WorkShiftAssignmentsSmall.Select(item => WorkShiftAssignmentSmallConverter.Convert(item)),
                        res.UserAssignmentsLite.Select(item => UserAssignmentLiteConverter.Convert(item)));
                });
        }

        /// <summary>
        /// Reads the active assignments for an area, converted as one result object.
        /// </summary>
        public virtual Task<ActiveAssignmentsResultModel> GetActiveAssignmentsByAssignmentArea(int assignmentAreaId)
        {
            return FromAsync<ActiveAssignmentsResultModel>(
                (client, callback) => client.BeginGetActiveAssignmentsByAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => ActiveAssignmentsResultConverter.Convert(client.EndGetActiveAssignmentsByAssignmentArea(asyncResult)));
        }

        /// <summary>
        /// Same as the method above but calls the work-shift variant of the service operation;
        /// unlike it, this method is not virtual.
        /// </summary>
        public Task<ActiveAssignmentsResultModel> GetActiveWorkShiftAssignmentsByAssignmentArea(int assignmentAreaId)
        {
            return FromAsync<ActiveAssignmentsResultModel>(
                (client, callback) => client.BeginGetActiveWorkShiftAssignmentsByAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => ActiveAssignmentsResultConverter.Convert(client.EndGetActiveWorkShiftAssignmentsByAssignmentArea(asyncResult)));
        }

        /// <summary>
        /// The work shift is converted eagerly by WorkShiftConverter when the begin lambda runs,
        /// while the user assignments are converted lazily through Select. The location ids go
        /// through unchanged, followed by a constant 0 argument.
        /// </summary>
        public virtual Task<SetUserAssignmentsResultModel> SetUserAssignments(WorkShiftModel workShift, IEnumerable<UserAssignmentLiteModel> userAssignments, IEnumerable<int> locationIds, Func<Exception, bool> error = null)
        {
            return FromAsync<SetUserAssignmentsResultModel>(
                (client, callback) => client.BeginSetUserAssignments(WorkShiftConverter.Convert(workShift), userAssignments.Select(assignment => UserAssignmentLiteConverter.Convert(assignment)), locationIds, 0, callback, null),
                (client, asyncResult) => SetUserAssignmentsResultConverter.Convert(client.EndSetUserAssignments(asyncResult)),
                error);
        }

        /// <summary>
        /// Handles its arguments exactly as SetUserAssignments does, including the constant 0, but
        /// calls the AutoWorkShiftUpdates variant of the operation.
        /// </summary>
        public virtual Task<SetUserAssignmentsResultModel> SetUserAssignmentsWithAutoWorkShiftUpdates(WorkShiftModel workShift, IEnumerable<UserAssignmentLiteModel> userAssignments, IEnumerable<int> locationIds, Func<Exception, bool> error = null)
        {
            return FromAsync<SetUserAssignmentsResultModel>(
                (client, callback) => client.BeginSetUserAssignmentsWithAutoWorkShiftUpdates(WorkShiftConverter.Convert(workShift), userAssignments.Select(assignment => UserAssignmentLiteConverter.Convert(assignment)), locationIds, 0, callback, null),
                (client, asyncResult) => SetUserAssignmentsResultConverter.Convert(client.EndSetUserAssignmentsWithAutoWorkShiftUpdates(asyncResult)),
                error);
        }

        /// <summary>
        /// Work shift assignments are sent through ConvertToLite rather than a full conversion, and
        /// user assignments through UserAssignmentLiteConverter. cloneAsTemplate is forwarded as
        /// is, and the result uses the same converter as SetUserAssignments.
        /// </summary>
        public virtual Task<SetUserAssignmentsResultModel> CloneWorkShiftAssignmentsAndUserAssignments(WorkShiftModel workShift, IEnumerable<WorkShiftAssignmentModel> workShiftAssignments, IEnumerable<UserAssignmentLiteModel> userAssignments, bool cloneAsTemplate, Func<Exception, bool> error = null)
        {
            return FromAsync<SetUserAssignmentsResultModel>(
                (client, callback) => client.BeginCloneWorkShiftAssignmentsAndUserAssignments(WorkShiftConverter.Convert(workShift), workShiftAssignments.Select(a => WorkShiftAssignmentConverter.ConvertToLite(a)), userAssignments.Select(assignment => UserAssignmentLiteConverter.Convert(assignment)), cloneAsTemplate, callback, null),
                (client, asyncResult) => SetUserAssignmentsResultConverter.Convert(client.EndCloneWorkShiftAssignmentsAndUserAssignments(asyncResult)),
                error);
        }

        /// <summary>
        /// Sends the converted work shift to the clear operation and returns the outcome in the
        /// same result model that SetUserAssignments uses.
        /// </summary>
        public virtual Task<SetUserAssignmentsResultModel> ClearAssignments(WorkShiftModel workShift, Func<Exception, bool> error = null)
        {
            return FromAsync<SetUserAssignmentsResultModel>(
                (client, callback) => client.BeginClearWorkShiftAssignments(WorkShiftConverter.Convert(workShift), callback, null),
                (client, asyncResult) => SetUserAssignmentsResultConverter.Convert(client.EndClearWorkShiftAssignments(asyncResult)),
                error);
        }

        /// <summary>
        /// The version Guid is passed to the service together with the shift id. This method and
        /// the two below are the only calls in this class that give FromAsync a TimeSpan, here
        /// three minutes.
        /// </summary>
        public virtual Task<bool> ActivateAssignments(int workShiftId, Guid userAssignmentsVersion, Func<Exception, bool> error = null)
        {
            return FromAsync<bool>(
                (client, callback) => client.BeginActivateAssignments(workShiftId, userAssignmentsVersion, callback, null),
                (client, asyncResult) => client.EndActivateAssignments(asyncResult),
                error, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Activates by assignment area rather than by shift id, with the same three-minute
        /// TimeSpan.
        /// </summary>
        public Task<bool> ActivateAssignmentsForCurrentWorkShift(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync<bool>(
                (client, callback) => client.BeginActivateAssignmentsForCurrentWorkShift(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndActivateAssignmentsForCurrentWorkShift(asyncResult),
                error, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Returns the service's boolean without conversion, and also passes the three-minute
        /// TimeSpan.
        /// </summary>
        public Task<bool> ApplyCatchNetChanges(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync<bool>(
                (client, callback) => client.BeginApplyCatchNetChanges(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndApplyCatchNetChanges(asyncResult),
                error, TimeSpan.FromMinutes(3));
        }

        /// <summary>
        /// Reads a single team by id and converts it with TeamConverter.
        /// </summary>
        public virtual Task<TeamModel> GetTeam(int teamId)
        {
            return FromAsync<TeamModel>(
                (client, callback) => client.BeginGetTeam(teamId, callback, null),
                (client, asyncResult) => TeamConverter.Convert(client.EndGetTeam(asyncResult)));
        }

        /// <summary>
        /// Reads the teams for one area, converted lazily.
        /// </summary>
        public virtual Task<IEnumerable<TeamModel>> GetTeamsByAssignmentArea(int assignmentAreaId)
        {
            return FromAsync<IEnumerable<TeamModel>>(
                (client, callback) => client.BeginGetTeamsByAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndGetTeamsByAssignmentArea(asyncResult).Select(item => TeamConverter.Convert(item)));
        }

        /// <summary>
        /// TeamConverter is used here too, but the returned type is TeamWithOptionalIconModel, so
        /// the converter must offer an overload for the icon-carrying contract.
        /// </summary>
        public virtual Task<TeamWithOptionalIconModel> GetTeamWithOptionalIcon(int teamId)
        {
            return FromAsync<TeamWithOptionalIconModel>(
                (client, callback) => client.BeginGetTeamWithOptionalIcon(teamId, callback, null),
                (client, asyncResult) => TeamConverter.Convert(client.EndGetTeamWithOptionalIcon(asyncResult)));
        }

        /// <summary>
        /// Reads the icon-carrying teams for an area, converted lazily per item.
        /// </summary>
        public virtual Task<IEnumerable<TeamWithOptionalIconModel>> GetTeamsWithOptionalIconsByAssignmentArea(int assignmentAreaId)
        {
            return FromAsync<IEnumerable<TeamWithOptionalIconModel>>(
                (client, callback) => client.BeginGetTeamsWithOptionalIconsByAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndGetTeamsWithOptionalIconsByAssignmentArea(asyncResult).Select(item => TeamConverter.Convert(item)));
        }

        /// <summary>
        /// Adds a team: the model goes in converted and the service's team comes back converted.
        /// </summary>
        public virtual Task<TeamModel> AddTeam(TeamModel team, Func<Exception, bool> error = null)
        {
            return FromAsync<TeamModel>(
                (client, callback) => client.BeginAddTeam(TeamConverter.Convert(team), callback, null),
                (client, asyncResult) => TeamConverter.Convert(client.EndAddTeam(asyncResult)),
                error);
        }

        /// <summary>
        /// Icon variant of AddTeam, relying on the matching TeamConverter overloads in both
        /// directions.
        /// </summary>
        public virtual Task<TeamWithOptionalIconModel> AddTeamWithOptionalIcon(TeamWithOptionalIconModel team, Func<Exception, bool> error = null)
        {
            return FromAsync<TeamWithOptionalIconModel>(
                (client, callback) => client.BeginAddTeamWithOptionalIcon(TeamConverter.Convert(team), callback, null),
                (client, asyncResult) => TeamConverter.Convert(client.EndAddTeamWithOptionalIcon(asyncResult)),
                error);
        }

        /// <summary>
        /// Updates a team, with the same shape as AddTeam.
        /// </summary>
        public virtual Task<TeamModel> UpdateTeam(TeamModel team, Func<Exception, bool> error = null)
        {
            return FromAsync<TeamModel>(
                (client, callback) => client.BeginUpdateTeam(TeamConverter.Convert(team), callback, null),
                (client, asyncResult) => TeamConverter.Convert(client.EndUpdateTeam(asyncResult)),
                error);
        }

        /// <summary>
        /// Icon variant of UpdateTeam.
        /// </summary>
        public virtual Task<TeamWithOptionalIconModel> UpdateTeamWithOptionalIcon(TeamWithOptionalIconModel team, Func<Exception, bool> error = null)
        {
            return FromAsync<TeamWithOptionalIconModel>(
                (client, callback) => client.BeginUpdateTeamWithOptionalIcon(TeamConverter.Convert(team), callback, null),
                (client, asyncResult) => TeamConverter.Convert(client.EndUpdateTeamWithOptionalIcon(asyncResult)),
                error);
        }

        /// <summary>
        /// Deletes a team by id; there is no result.
        /// </summary>
        public virtual Task DeleteTeam(int teamId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginDeleteTeam(teamId, callback, null),
                (client, asyncResult) => client.EndDeleteTeam(asyncResult),
                error);
        }
        /// <summary>
        /// The organization id goes straight to the service, and the report is converted as one
        /// object.
        /// </summary>
        public virtual Task<UnitAssignmentReportModel> GetAssignmentReportForUnit(int orgId)
        {
            return FromAsync<UnitAssignmentReportModel>(
                (client, callback) => client.BeginGetAssignmentReportForUnit(orgId, callback, null),
                (client, asyncResult) => UnitAssignmentReportConverter.Convert(client.EndGetAssignmentReportForUnit(asyncResult)));
        }
        /// <summary>
        /// Returns the service's boolean for the organization unchanged.
        /// </summary>
        public virtual Task<bool> CheckUnitUsesAssign(int orgId)
        {
            return FromAsync<bool>(
                (client, callback) => client.BeginCheckUnitUsesAssign(orgId, callback, null),
                (client, asyncResult) => client.EndCheckUnitUsesAssign(asyncResult));
        }

        /// <summary>
        /// checkFrom is passed as given; no conversion of the DateTime or its Kind is done here.
        /// </summary>
        public virtual Task<bool> CheckIfAnyOrganizationHasWorkShifts(IEnumerable<int> organizationIds, DateTime checkFrom)
        {
            return FromAsync<bool>(
                (client, callback) => client.BeginCheckIfAnyOrganizationHasWorkShifts(organizationIds, checkFrom, callback, null),
                (client, asyncResult) => client.EndCheckIfAnyOrganizationHasWorkShifts(asyncResult));
        }
        /// <summary>
        /// Unlike most reads here, this one accepts an error callback; the job is converted with
        /// JobConverter.
        /// </summary>
        public Task<JobModel> GetShiftJobForWorkShift(int workshiftId, Func<Exception, bool> error = null)
        {
            return FromAsync<JobModel>(
                (client, callback) => client.BeginGetShiftJobForWorkShift(workshiftId, callback, null),
                (client, asyncResult) => JobConverter.Convert(client.EndGetShiftJobForWorkShift(asyncResult)),
                error);
        }

        /// <summary>
        /// Adds the shift job for one work shift; the end call returns nothing.
        /// </summary>
        public Task AddShiftJobForWorkShift(int workshiftId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddShiftJobForWorkShift(workshiftId, callback, null),
                (client, asyncResult) => client.EndAddShiftJobForWorkShift(asyncResult),
                error);
        }

        /// <summary>
        /// Counterpart of AddShiftJobForWorkShift for the same work shift id; there is no result.
        /// </summary>
        public Task RemoveShiftJobForWorkShift(int workshiftId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveShiftJobForWorkShift(workshiftId, callback, null),
                (client, asyncResult) => client.EndRemoveShiftJobForWorkShift(asyncResult),
                error);
        }

        /// <summary>
        /// Converts the jobs lazily with JobConverter and accepts an error callback.
        /// </summary>
        public Task<IEnumerable<JobModel>> GetShiftJobsForAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync<IEnumerable<JobModel>>(
                (client, callback) => client.BeginGetShiftJobsForAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndGetShiftJobsForAssignmentArea(asyncResult).Select(job => JobConverter.Convert(job)),
                error);
        }

        /// <summary>
        /// Area-wide counterpart of AddShiftJobForWorkShift.
        /// </summary>
        public Task AddShiftJobsForAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginAddShiftJobsForAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndAddShiftJobsForAssignmentArea(asyncResult),
                error);
        }

        /// <summary>
        /// Area-wide counterpart of RemoveShiftJobForWorkShift.
        /// </summary>
        public Task RemoveShiftJobsForAssignmentArea(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync(
                (client, callback) => client.BeginRemoveShiftJobsForAssignmentArea(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndRemoveShiftJobsForAssignmentArea(asyncResult),
                error);
        }

        /// <summary>
        /// Returns the service's boolean as is.
        /// </summary>
        public Task<bool> AssignmentAreaHasActiveShiftJobs(int assignmentAreaId, Func<Exception, bool> error = null)
        {
            return FromAsync<bool>(
                (client, callback) => client.BeginAssignmentAreaHasActiveShiftJobs(assignmentAreaId, callback, null),
                (client, asyncResult) => client.EndAssignmentAreaHasActiveShiftJobs(asyncResult),
                error);
        }

        /// <summary>
        /// beforeWhen is forwarded unchanged, and the int the service returns is passed through to
        /// the caller.
        /// </summary>
        public Task<int> ClearPastWorkshiftsByAssignmentArea(int assignmentAreaId, DateTime beforeWhen, Func<Exception, bool> error = null)
        {
            return FromAsync<int>(
                (client, callback) => client.BeginClearPastWorkshiftsByAssignmentArea(assignmentAreaId, beforeWhen, callback, null),
                (client, asyncResult) => client.EndClearPastWorkshiftsByAssignmentArea(asyncResult),
                error);
        }

        /// <summary>
        /// Reads the teams for a whole site, converted lazily.
        /// </summary>
        public Task<IEnumerable<TeamModel>> GetTeamsBySite(int siteId)
        {
            return FromAsync<IEnumerable<TeamModel>>(
                (client, callback) => client.BeginGetTeamsBySite(siteId, callback, null),
                (client, asyncResult) => client.EndGetTeamsBySite(asyncResult).Select(item => TeamConverter.Convert(item)));
        }

        /// <summary>
        /// Reads the icon-carrying teams for a site, converted lazily.
        /// </summary>
        public Task<IEnumerable<TeamWithOptionalIconModel>> GetTeamsWithOptionalIconsBySite(int siteId)
        {
            return FromAsync<IEnumerable<TeamWithOptionalIconModel>>(
                (client, callback) => client.BeginGetTeamsWithOptionalIconsBySite(siteId, callback, null),
                (client, asyncResult) => client.EndGetTeamsWithOptionalIconsBySite(asyncResult).Select(item => TeamConverter.Convert(item)));
        }


        /// <summary>
        /// The source org id goes first and the destination second; the roles the service returns
        /// are converted lazily.
        /// </summary>
        public Task<IEnumerable<AssignmentRoleModel>> CopyAssignmentRolesFromOrganization(int sourceOrgId, int destOrgId, Func<Exception, bool> error = null)
        {
            return FromAsync<IEnumerable<AssignmentRoleModel>>(
                (client, callback) => client.BeginCopyAssignmentRolesFromOrganization(sourceOrgId, destOrgId, callback, null),
                (client, asyncResult) => client.EndCopyAssignmentRolesFromOrganization(asyncResult).Select(role => AssignmentRoleConverter.Convert(role)),
                error);

        }
        /// <summary>
        /// Same shape as the method above but calls the general-roles operation.
        /// </summary>
        public Task<IEnumerable<AssignmentRoleModel>> CopyGeneralRolesFromOrganization(int sourceOrgId, int destOrgId, Func<Exception, bool> error = null)
        {
            return FromAsync<IEnumerable<AssignmentRoleModel>>(
                (client, callback) => client.BeginCopyGeneralRolesFromOrganization(sourceOrgId, destOrgId, callback, null),
                (client, asyncResult) => client.EndCopyGeneralRolesFromOrganization(asyncResult).Select(role => AssignmentRoleConverter.Convert(role)),
                error);
        }
    }
}
