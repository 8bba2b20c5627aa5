using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// This facade provides all functionality needed for database interaction of work shifts.
  /// </summary>
  /// <remarks>
  /// This facade works with domain-specific models. Where possible these models differ from their corresponding entity-framework models.
  /// </remarks>
  public interface IWorkShiftFacade
  {
    /// <summary>
    /// Gets the object with the specified workShiftId.
    /// </summary>
    /// <param name="workShiftId">The <see cref="WorkShiftModel.Id"/> of the <see cref="WorkShiftModel"/> to retrieve.</param>
    /// <returns>The <see cref="WorkShiftModel"/>.</returns>
    Task<WorkShiftModel> GetWorkShift(Int32 workShiftId);

    /// <summary>
    /// Gets the currently active WorkShift for an assignment area.
    /// </summary>
    /// <param name="assignmentAreaId">The <see cref="OrganizationModel.Id"/> of the organization which has the assignment area in which the current WorkShift is active.</param>
    /// <returns>The <see cref="WorkShiftModel"/>.</returns>
    Task<WorkShiftModel> GetActiveWorkShiftByAssignmentArea(Int32 assignmentAreaId);

    /// <summary>
    /// Gets the 'Base' or 'Yesterday' WorkShift for an assignment area.
    /// </summary>
    /// <param name="assignmentAreaId">The <see cref="OrganizationModel.Id"/> of the organization which has the assignment area in which the current WorkShift is active.</param>
    /// <returns>The <see cref="WorkShiftModel"/>.</returns>
    Task<WorkShiftModel> GetBaseWorkShiftByAssignmentArea(Int32 assignmentAreaId);

    /// <summary>
    /// Gets position (-1 / 0 / 1) of the <see cref="WorkShiftModel"/> from the currently active <see cref="WorkShiftModel"/>.
    /// </summary>
    /// <param name="workShiftId">The <see cref="WorkShiftModel.Id"/> of the <see cref="WorkShiftModel"/> to retrieve.</param>
    /// <param name="assignmentAreaId">The <see cref="OrganizationModel.Id"/> of the organization which has the assignment area in which the current WorkShift is active.</param>
    /// <returns>The relative position.</returns>
    Task<int> GetPositionRelativeToActiveWorkShift(Int32 workShiftId, Int32 assignmentAreaId);

    /// <summary>
    /// Gets the <see cref="WorkShiftModel"/> objects according to the specified parameters.
    /// </summary>
    /// <param name="assignmentAreaId">The assignment area id.</param>
    /// <param name="startDate">The start date.</param>
    /// <param name="endDate">The end date.</param>
    /// <returns>The workshift collection</returns>
    Task<IEnumerable<WorkShiftModel>> GetWorkShiftsByDate(Int32 assignmentAreaId, DateTime startDate, DateTime endDate);

    /// <summary>
    /// Generates and returns the next WorkShifts for a certain assignment area
    /// </summary>
    /// <param name="assignmentAreaId">The assignment area id.</param>
    /// <param name="startDate">The start date.</param>
    /// <param name="endDate">The end date.</param>
    /// <returns>The workshift collection</returns>
    Task<IEnumerable<WorkShiftModel>> GenerateAndGetWorkShiftsByDate(Int32 assignmentAreaId, DateTime startDate, DateTime endDate);

    /// <summary>
    /// Gets the <see cref="WorkShiftModel"/> objects according to the specified parameters.
    /// </summary>
    /// <param name="assignmentAreaId">The assignment area id.</param>
    /// <param name="workShiftKinds">The workshift kinds collection.</param>
    /// <returns>The workshift collection</returns>
    Task<IEnumerable<WorkShiftModel>> GetWorkShiftsByWorkShiftKinds(Int32 assignmentAreaId, IEnumerable<WorkShiftKind> workShiftKinds);

    /// <summary>
    /// Gets the workshift assignment with the given workShiftAssignmentId.
    /// </summary>
    /// <param name="workShiftAssignmentId">The <see cref="WorkShiftAssignmentModel.Id"/> of the <see cref="WorkShiftAssignmentModel"/> to retrieve.</param>
    /// <returns>The <see cref="WorkShiftAssignmentModel"/>.</returns>
    Task<WorkShiftAssignmentModel> GetWorkShiftAssignment(Int32 workShiftAssignmentId);

    /// <summary>
    /// Gets the workshift assignment with the given workShiftAssignmentIds.
    /// </summary>
    /// <param name="workShiftAssignmentIds">The <see cref="WorkShiftAssignmentModel.Id"/>s of the <see cref="WorkShiftAssignmentModel">WorkShiftAssignmentModels</see> to retrieve.</param>
    /// <returns>The <see cref="WorkShiftAssignmentModel"/>.</returns>
    Task<IEnumerable<WorkShiftAssignmentModel>> GetWorkShiftAssignments(IEnumerable<Int32> workShiftAssignmentIds);

    /// <summary>
    /// Gets the workshift assignment from workshift with the given workShiftId.
    /// </summary>
    /// <param name="workShiftId">The <see cref="WorkShiftModel.Id"/> of the <see cref="WorkShiftModel"/> from which
    /// to retrieve the <see cref="WorkShiftAssignmentModel">WorkShiftAssignments</see></param>
    /// <returns>The <see cref="WorkShiftAssignmentModel"/>.</returns>
    Task<IEnumerable<WorkShiftAssignmentModel>> GetWorkShiftAssignmentsByWorkShift(Int32 workShiftId);

    /// <summary>
    /// Gets the workshift assignments (small version) from workshift with the given workShiftId.
    /// </summary>
    /// <param name="workShiftId">The <see cref="WorkShiftModel.Id"/> of the <see cref="WorkShiftModel"/> from which
    /// to retrieve the <see cref="WorkShiftAssignmentModel">WorkShiftAssignments</see></param>
    /// <returns>The <see cref="WorkShiftAssignmentSmallModel"/>.</returns>
    Task<IEnumerable<WorkShiftAssignmentSmallModel>> GetWorkShiftAssignmentsSmallByWorkShift(Int32 workShiftId);

    /// <summary>
    /// Adds a workshift assignment to the server.
    /// </summary>
    /// <param name="user">The user for the workshift assignment.</param>
    /// <param name="team">The team for the workshift assignment.</param>
    /// <param name="deviceAddress">The device for the workshift assignment.</param>
    /// <param name="workShift">The <see cref="WorkShiftModel"/> for the workshift assignment <see cref="WorkShiftModel.WorkShiftAssignments"/>.</param>
    /// <param name="error">The error request delegate to use when storing the shift assignment.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<WorkShiftAssignmentModel> AddWorkShiftAssignment(UserModel user, TeamModel team, DeviceAddressModel deviceAddress, WorkShiftModel workShift, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Updates a collection of WorkShiftAssignments.
    /// </summary>
    /// <param name="workShiftAssignments">The workshiftassignment to update.</param>
    /// <param name="cascadeDelete">If True and a <see cref="WorkShiftAssignmentModel"/> is deleted, delete all associated <see cref="WorkShiftAssignmentModel.WorkShiftAssignmentRoles" />.</param>
    /// <param name="error">The error request delegate to use when modifying the shift assignment.</param>
    /// <returns>A Task representing the asynchronous update operation.</returns>
    Task<Tuple<IEnumerable<WorkShiftAssignmentModel>, WorkShiftAssignmentOperationResultModel>> UpdateWorkShiftAssignments(IEnumerable<WorkShiftAssignmentModel> workShiftAssignments, Boolean cascadeDelete, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Deletes a WorkShiftAssignment by specified id.
    /// </summary>
    /// <param name="workShiftAssignmentId">The <see cref="WorkShiftAssignmentModel"/> to delete.</param>
    /// <param name="cascadeDelete">If True and a <see cref="WorkShiftAssignmentModel"/> is deleted, delete all associated <see cref="WorkShiftAssignmentModel.WorkShiftAssignmentRoles" />.</param>
    /// <param name="ownerId">The optional Owner Id for the deletion. In case of differences, the deletion fails immediately.</param>
    /// <param name="error">The error request delegate to use when deleting the shift assignment.</param>
    /// <returns>A TaskResult with no Result representing the asynchronous delete operation.</returns>
    Task<WorkShiftAssignmentOperationResultModel> DeleteWorkShiftAssignment(Int32 workShiftAssignmentId, Boolean cascadeDelete, Int32 ownerId = 0, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Changes WorkShiftAssignment UserModel and DeviceAddressModel by specified workShiftCommand.WorkShiftAssignmentModel
    /// </summary>
    /// <param name="workShiftAssignment">The workShiftAssignment to edit.</param>   
    /// <param name="error">The error request delegate to use when changing the user/device of the shift assignment.</param>
    /// <returns>A TaskResultit representing the asynchronous edit operation.</returns>
    Task<WorkShiftAssignmentModel> ChangeWorkShiftAssignmentUserDevice(WorkShiftAssignmentModel workShiftAssignment, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Gets the <see cref="WorkShiftTemplateItemModel"/> objects according to the specified parameters.
    /// </summary>
    /// <param name="assignmentAreaId">The assignment area id.</param>
    /// <returns>The workshift template item collection</returns>
    Task<IEnumerable<WorkShiftTemplateItemModel>> GetWorkshiftTemplateItemsByAssignmentArea(Int32 assignmentAreaId);

    /// <summary>
    /// Adds the workshift template item collection to the server.
    /// </summary>
    /// <param name="assignmentAreaId">The assignment area id.</param>
    /// <param name="workShiftTemplateItems">The <see cref="WorkShiftTemplateItemModel">WorkShiftTemplateItemModels</see> to add.</param>
    /// <param name="error">The error request delegate to use when adding the workshift template item.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task<IEnumerable<WorkShiftTemplateItemModel>> AddWorkshiftTemplateItemsToAssignmentArea(Int32 assignmentAreaId, IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItems, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Updates the workshift template item collection to the server.
    /// </summary>
    /// <param name="workShiftTemplateItems">The <see cref="WorkShiftTemplateItemModel"/> to update.</param>
    /// <param name="error">The error request delegate to use when updating the workshift template items.</param>
    /// <returns>The updated workshift template items.</returns>
    Task<IEnumerable<WorkShiftTemplateItemModel>> UpdateWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItems, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Deletes workshift template item collection from the server.
    /// </summary>
    /// <param name="workShiftTemplateItems">The <see cref="WorkShiftTemplateItemModel"/> to delete.</param>
    /// <param name="error">The error request delegate to use when deleting the workshift template items.</param>
    Task DeleteWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemModel> workShiftTemplateItems, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Checks if there are any WorkShifts created in an assignment area.
    /// </summary>
    /// <param name="assignmentAreaId">The assignment area id.</param>
    /// <param name="checkFrom">The start range for check expressed as DateTime.</param>
    Task<Boolean> CheckAssignmentAreaHasWorkShifts(Int32 assignmentAreaId, DateTime checkFrom);

    /// <summary>
    /// Copies WorkShiftTemplateItems across assignment areas..
    /// </summary>
    /// <param name="assignmentAreaIdFrom">The assignment area to copy from.</param>
    /// <param name="assignmentAreaIdTo">The assignment area to copy to.</param>
    /// <param name="error">The error request delegate to use when copying the workshift template items.</param>
    /// <returns>The copied workshift template items.</returns>
    Task<IEnumerable<WorkShiftTemplateItemModel>> CopyWorkshiftTemplateItemsByAssignmentArea(Int32 assignmentAreaIdFrom, Int32 assignmentAreaIdTo, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Adds workshift assignments to a workshift on the server.
    /// </summary>
    /// <param name="workShift">The workshift to add the assignments to.</param>
    /// <param name="workShiftAssignments">The <see cref="WorkShiftAssignmentModel"/> to add.</param>
    /// <param name="error">The error request delegate to use when adding the workshift assignments.</param>
    /// <returns>The added workshift assignments.</returns>
    Task<IEnumerable<WorkShiftAssignmentModel>> AddWorkShiftAssignmentsToWorkShift(WorkShiftModel workShift, IEnumerable<WorkShiftAssignmentModel> workShiftAssignments, Func<Exception, Boolean> error = null);

    /// <summary>
    /// Get a batch of new workshifts with the given <see cref="WorkShiftModel.Index">index</see>.
    /// </summary>
    /// <param name="index">How many workshifts to skip at the start.</param>
    /// <param name="batchCount">How many workshifts to take relative to the given index.</param>
    /// <returns>The workshifts and the search state.</returns>
    Task<Tuple<IEnumerable<WorkShiftModel>, SearchStateModel>> GetWorkShifts(Int32 index, Int32 batchCount);

    /// <summary>
    /// Batch modifies <see cref="WorkShiftAssignmentModel">WorkShiftAssignments</see> associated with a <see cref="WorkShiftModel"/>.
    /// </summary>
    /// <param name="workShift">The workshift.</param>
    /// <param name="workShiftAssignments">The collection of workshift assignments to set.</param>
    /// <returns>The result of the operation.</returns>
    Task<SetWorkShiftAssignmentsResultModel> SetWorkShiftAssignments(WorkShiftModel workShift, IEnumerable<WorkShiftAssignmentModel> workShiftAssignments);
  }
}
