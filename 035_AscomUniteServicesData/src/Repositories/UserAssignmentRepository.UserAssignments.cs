/*
 * Repository operations for assignment roles, event levels, assignment areas and user assignments.
 * Each method opens its own Context from the inherited connection string and disposes it before
 * returning. Deletes mark the entities Deleted and commit them with one SaveChanges. Read methods
 * turn user assignments into lite data contracts through
 * GetUserAssignmentsLiteFromUserAssignments. Every set, add and delete of user assignments funnels
 * into AddUpdateOrDeleteUserAssignments, passing an action and a flag for checking work shift
 * assignments.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
	public partial class UserAssignmentRepository : Repository
	{
		/// <summary>
		/// Renames level-0 events whose kind has a non-empty IconRef. For example, role "Nurse",
		/// event "Nurse alarm" and AdapterModuleType "A.B.Adapter, Lib" give adapter name
		/// "Adapter", so the event is renamed to "Nurse (Adapter)".
		/// </summary>
		public virtual void FixAssignAdapterEventNames()
		{
			using (var context = new Context(connectionString))
			{
				// The Where clause runs in the database and only selects roles. After ToList, the
				// Select applies the same condition in memory, so only the matching event levels
				// contribute events. The Includes load UserRole and Event.Kind for the loop below.
				var levelZeroExternalAssignments = context.AssignmentRoles
					.Include(ar => ar.UserRole)
					.Include(ar => ar.EventLevels.Select(el => el.Event.Kind))
					.Where(ar => ar.EventLevels.Any(el => el.Level == 0 && el.Event.Kind.IconRef != Guid.Empty))
					.ToList()
					.Select(ar => new { Role = ar, Events = ar.EventLevels.Where(el => el.Level == 0 && el.Event.Kind.IconRef != Guid.Empty).Select(el => el.Event) });

				// Process non-database wise
				foreach (var roleWithExternalEvent in levelZeroExternalAssignments)
				{
					roleWithExternalEvent.Events.ForEach(@event =>
					{
						// The text before the first comma is the type name, and its last
						// dot-separated segment is taken; the null-conditional operator yields
						// null when AdapterModuleType is null.
						var adapterName = @event.Kind.AdapterModuleType?.Split(',')[0].Split('.').Last();
						if (adapterName == null)
						{
							return;
						}

						// The new name always contains the adapter name, so running the method
						// again leaves already renamed events unchanged.
						if (@event.Name.Contains(roleWithExternalEvent.Role.UserRole.Name) && !@event.Name.Contains(adapterName))
						{
							@event.Name = roleWithExternalEvent.Role.UserRole.Name + $" ({adapterName})";
						}
					});
				}

				// The events are tracked by this context, so one SaveChanges persists every
				// rename.
				context.SaveChanges();
			}
		}

		public virtual EventLevelDataContract UpdateEventLevel(EventLevelDataContract eventLevel)
		{
			using (var context = new Context(connectionString))
			{
				// The result is discarded. Single throws unless exactly one event level has this
				// Id, so this works as an existence check before validation and update.
				context.EventLevels.Single(item => item.Id == eventLevel.Id);
			}

			CheckThatEventLevelIsOk(eventLevel);

			return DoUpdateEventLevel(eventLevel);
		}

		public virtual void DeleteAssignmentArea(int assignmentAreaId)
		{
			var dataLinkRepository = new DataLinkRepository();
			// The data link check runs before any context is opened; if it throws, nothing is
			// deleted.
			dataLinkRepository.AssertAndEffectuateDataLink<AssignmentAreaDataContract>(assignmentAreaId);

			using (var context = new Context(connectionString))
			{
				var assignmentArea = context.AssignmentAreas.Single(item => item.Id == assignmentAreaId);
				context.Entry(assignmentArea).State = EntityState.Deleted;

				// Receives the same context after the area is marked Deleted and before
				// SaveChanges commits.
				StoredProcedureHelper.RemoveSettingsForAssignmentArea(assignmentAreaId, context);

				context.SaveChanges();
			}
		}

		public virtual int DeleteAssignmentRole(int assignmentRoleId)
		{
			using (var context = new Context(connectionString))
			{
				var assignmentRole = context.AssignmentRoles.Single(item => item.Id == assignmentRoleId);

				// Combinations that reference this role are marked Deleted first, so the single
				// SaveChanges removes them together with the role.
				var workShiftAssignmentTeamRoleCombinations =
					context.WorkShiftAssignmentTeamRoleCombinations.Where(
						item => item.Role_Id == assignmentRoleId);

				foreach (var workShiftAssignmentTeamRoleCombination in workShiftAssignmentTeamRoleCombinations)
				{
					context.Entry(workShiftAssignmentTeamRoleCombination).State = EntityState.Deleted;
				}

				// The id is read before the role is marked Deleted and is returned to the caller.
				var userRoleId = assignmentRole.UserRole.Id;
				context.Entry(assignmentRole).State = EntityState.Deleted;
				context.SaveChanges();

				return userRoleId;
			}
		}

		public virtual void DeleteEventLevel(int eventLevelId)
		{
			using (var context = new Context(connectionString))
			{
				var eventLevel = context.EventLevels.Single(item => item.Id == eventLevelId);
				context.Entry(eventLevel).State = EntityState.Deleted;
				context.SaveChanges();
			}
		}

		public virtual int GetSiteIdByAssignmentArea(int assignmentAreaId)
		{
			using (var context = new Context(connectionString))
			{
				var assignmentArea = context.AssignmentAreas.Single(item => item.Id == assignmentAreaId);
				// First throws if the area has no organizations; the site of the first
				// organization is used.
				return assignmentArea.Organizations.First().Site.Id;
			}
		}

		public virtual IEnumerable<UserAssignmentLiteDataContract> GetUserAssignmentsLiteByWorkShift(int workShiftId)
		{
			using (var context = new Context(connectionString))
			{
				// The query is materialized with ToList, and invalid assignments are removed.
				return GetUserAssignmentsLiteFromUserAssignments(
					context.UserAssignments
						.Where(item => item.WorkShift.Id == workShiftId).ToList(),
					context, true);
			}
		}

		public virtual IEnumerable<UserAssignmentLiteDataContract> GetExternalUserAssignmentsLiteByWorkShift(int workShiftId)
		{
			using (var context = new Context(connectionString))
			{
				// OwnerId 0 is what the overloads without an owner pass, so this keeps only
				// assignments written with a non-zero owner.
				return GetUserAssignmentsLiteFromUserAssignments(context.UserAssignments.Where(assignment => assignment.WorkShift.Id == workShiftId), context, true).Where(assignment => assignment.OwnerId != 0);
			}
		}

		public virtual IEnumerable<UserAssignmentLiteDataContract> GetUserAssignmentsLiteByWorkShiftAndLocation(
			int workShiftId, int locationId)
		{
			using (var context = new Context(connectionString))
			{
				return GetUserAssignmentsLiteFromUserAssignments(
					context.UserAssignments.Where(item => item.WorkShift.Id == workShiftId)
						.Where(item => item.Location.Id == locationId).ToList(),
					context, true);
			}
		}

		public virtual IEnumerable<UserAssignmentLiteDataContract> GetUserAssignmentsLiteByLocation(int locationId, bool removeInvalid = true)
		{
			using (var context = new Context(connectionString))
			{
				return GetUserAssignmentsLiteFromUserAssignments(
					context.UserAssignments
						.Where(item => item.Location.Id == locationId).ToList(),
					context, removeInvalid);
			}
		}

		public virtual void SetUserAssignments(
			IEnumerable<UserAssignmentLiteDataContract> userAssignments,
			IEnumerable<int> locationIds,
			int workShiftId)
		{
			// Uses owner 0 and checks work shift assignments.
			SetUserAssignments(userAssignments, locationIds, workShiftId, 0, checkForWorkShiftAssignments: true);
		}

		public virtual void SetUserAssignments(
			IEnumerable<UserAssignmentLiteDataContract> userAssignments,
			IEnumerable<int> locationIds,
			int workShiftId,
			bool checkForWorkShiftAssignments)
		{
			SetUserAssignments(userAssignments, locationIds, workShiftId, 0, checkForWorkShiftAssignments);
		}

		public virtual void SetUserAssignments(
			IEnumerable<UserAssignmentLiteDataContract> userAssignments,
			IEnumerable<int> locationIds,
			int workShiftId,
			int ownerId)
		{
			// Replace with the work shift assignment check always enabled.
			AddUpdateOrDeleteUserAssignments(userAssignments, locationIds, workShiftId, ownerId,
				UserAssignmentAction.Replace, true);
		}

		public virtual void SetUserAssignments(
			IEnumerable<UserAssignmentLiteDataContract> userAssignments,
			IEnumerable<int> locationIds,
			int workShiftId,
			int ownerId,
			bool checkForWorkShiftAssignments)
		{
			AddUpdateOrDeleteUserAssignments(userAssignments, locationIds, workShiftId, ownerId,
				UserAssignmentAction.Replace, checkForWorkShiftAssignments);
		}

		public virtual void AddUserAssignments(
			IEnumerable<UserAssignmentLiteDataContract> userAssignments,
			IEnumerable<int> locationIds,
			int workShiftId,
			int ownerId)
		{
			// Add mode, checking work shift assignments.
			AddUpdateOrDeleteUserAssignments(userAssignments, locationIds, workShiftId, ownerId,
				UserAssignmentAction.Add, true);
		}

		public virtual void DeleteUserAssignments(
			IEnumerable<UserAssignmentLiteDataContract> userAssignments,
			IEnumerable<int> locationIds,
			int workShiftId,
			int ownerId)
		{
			// Delete mode, with the work shift assignment check disabled.
			AddUpdateOrDeleteUserAssignments(userAssignments, locationIds, workShiftId, ownerId,
				UserAssignmentAction.Delete, false);
		}
	}
}
