using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ServiceModel;

using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts {
  /// <summary>
  /// Defines the service interface of the WorkShift module.
  /// </summary>
  [ServiceContract(Namespace = "http://ascom.com/Unite")]
  public interface IWorkShiftService : IServiceBase, IServiceSupervision {

    /// <summary>
    /// Gets a WorkShift.
    /// </summary>
    /// <param name="workshiftId">The id of the WorkShift.</param>
    /// <returns>The WorkShift.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    WorkShiftDataContract GetWorkShift(int workshiftId);

    /// <summary>
    /// Gets a WorkShiftLite.
    /// </summary>
    /// <param name="workshiftId">The id of the WorkShift.</param>
    /// <returns>The WorkShiftLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    WorkShiftLiteDataContract GetWorkShiftLite(int workshiftId);

    /// <summary>
    /// Gets WorkShifts in the provided interval.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea the WorkShifts must be tied to.</param>
    /// <param name="startDate">The beginning of the interval.</param>
    /// <param name="endDate">The end of the interval.</param>
    /// <returns>The WorkShifts.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftDataContract> GetWorkShiftsByDate(int assignmentAreaId, DateTime startDate, DateTime endDate);

    /// <summary>
    /// Gets WorkShifts tied to the provided site id.
    /// </summary>
    /// <param name="siteId">The id of the Site the returned WorkShifts must be tied to.</param>
    /// <returns>A list of received WorkShifts.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftDataContract> GetWorkShiftsBySite(int siteId);

    /// <summary>
    /// Generates and gets WorkShifts in the provided interval.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea the WorkShifts must be tied to.</param>
    /// <param name="startDate">The beginning of the interval.</param>
    /// <param name="endDate">The end of the interval.</param>
    /// <returns>The WorkShifts.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftDataContract> GenerateAndGetWorkShiftsByDate(int assignmentAreaId, DateTime startDate, DateTime endDate);

    /// <summary>
    /// Generates and gets WorkShiftsLite in the provided interval.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea the WorkShiftsLite must be tied to.</param>
    /// <param name="startDate">The beginning of the interval.</param>
    /// <param name="endDate">The end of the interval.</param>
    /// <returns>The WorkShiftsLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftLiteDataContract> GenerateAndGetWorkShiftsLiteByDate(int assignmentAreaId, DateTime startDate, DateTime endDate);

    /// <summary>
    /// Gets WorkShifts by the provided WorkShiftKinds.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea the WorkShifts must be tied to.</param>
    /// <param name="workShiftKinds">The WorkShiftKinds.</param>
    /// <returns>The WorkShifts.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftDataContract> GetWorkShiftsByWorkShiftKinds(int assignmentAreaId, IEnumerable<WorkShiftKindDataContract> workShiftKinds);

    /// <summary>
    /// Gets WorkShiftsLite by the provided WorkShiftKinds.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea the WorkShiftsLite must be tied to.</param>
    /// <param name="workShiftKinds">The WorkShiftKinds.</param>
    /// <returns>The WorkShiftsLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftLiteDataContract> GetWorkShiftsLiteByWorkShiftKinds(int assignmentAreaId, IEnumerable<WorkShiftKindDataContract> workShiftKinds);

    /// <summary>
    /// Gets WorkShifts, sorted by EnterTime, between the provided indexes.
    /// </summary>
    /// <param name="index">The index of the first element.</param>
    /// <param name="batchCount">The number of items to return.</param>
    /// <returns>The WorkShiftResult containing the total number of WorkShifts and a batch of WorkShifts.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    WorkShiftResultDataContract GetWorkShifts(int index, int batchCount);

    /// <summary>
    /// Gets WorkShiftAssignments tied to the provided site id.
    /// </summary>
    /// <param name="siteId">The id of the Site the returned WorkShiftAssignments must be tied to.</param>
    /// <returns>A list of received WorkShiftAssignments.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftAssignmentDataContract> GetWorkShiftAssignmentsBySite(int siteId);

    /// <summary>
    /// Gets a WorkShiftAssignment.
    /// </summary>
    /// <param name="workShiftAssignmentId">The id of the WorkShiftAssignment.</param>
    /// <returns>The WorkShiftAssignment.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    WorkShiftAssignmentDataContract GetWorkShiftAssignment(int workShiftAssignmentId);

    /// <summary>
    /// Gets a list of WorkShiftAssignments.
    /// </summary>
    /// <param name="workShiftAssignmentIds">The ids of the WorkShiftAssignments.</param>
    /// <returns>The WorkShiftAssignments.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    IEnumerable<WorkShiftAssignmentDataContract> GetWorkShiftAssignments(IEnumerable<int> workShiftAssignmentIds);

    /// <summary>
    /// Gets WorkShiftAssignments tied to a work shift.
    /// </summary>
    /// <param name="workShiftId">The id of the work shift to whom the assignments are tied to.</param>
    /// <returns>A list of received WorkShiftAssignments.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    IEnumerable<WorkShiftAssignmentDataContract> GetWorkShiftAssignmentsByWorkShift(int workShiftId);

    /// <summary>
    /// Gets a WorkShiftAssignmentLite.
    /// </summary>
    /// <param name="workShiftAssignmentId">The id of the WorkShiftAssignment.</param>
    /// <returns>The WorkShiftAssignmentLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    WorkShiftAssignmentLiteDataContract GetWorkShiftAssignmentLite(int workShiftAssignmentId);

    /// <summary>
    /// Gets a list of WorkShiftAssignmentsLite.
    /// </summary>
    /// <param name="workShiftAssignmentIds">The ids of the WorkShiftAssignmentsLite.</param>
    /// <returns>The WorkShiftAssignmentsLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    IEnumerable<WorkShiftAssignmentLiteDataContract> GetWorkShiftAssignmentsLite(IEnumerable<int> workShiftAssignmentIds);

    /// <summary>
    /// Gets WorkShiftAssignmentsLite tied to a work shift.
    /// </summary>
    /// <param name="workShiftId">The id of the work shift to whom the assignments are tied to.</param>
    /// <returns>A list of received WorkShiftAssignmentsLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    IEnumerable<WorkShiftAssignmentLiteDataContract> GetWorkShiftAssignmentsLiteByWorkShift(int workShiftId);

    /// <summary>
    /// Gets WorkShiftAssignmentsLite tied to the provided site id.
    /// </summary>
    /// <param name="siteId">The id of the Site the returned WorkShiftAssignmentsLite must be tied to.</param>
    /// <returns>A list of received WorkShiftAssignmentsLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    IEnumerable<WorkShiftAssignmentLiteDataContract> GetWorkShiftAssignmentsLiteBySite(int siteId);

    /// <summary>
    /// Gets WorkShiftAssignmentsSmall tied to a work shift.
    /// </summary>
    /// <param name="workShiftId">The id of the work shift to whom the assignments are tied to.</param>
    /// <returns>A list of received WorkShiftAssignmentsSmall.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    IEnumerable<WorkShiftAssignmentSmallDataContract> GetWorkShiftAssignmentsSmallByWorkShift(int workShiftId);

    /// <summary>
    /// Adds a WorkShiftAssignment.
    /// </summary>
    /// <param name="user">The User of the WorkShiftAssignment.</param>
    /// <param name="team">The Team of the WorkShiftAssignment.</param>
    /// <param name="deviceAddress">The DeviceAddress of the WorkShiftAssignment.</param>
    /// <param name="workShift">The WorkShift of the WorkShiftAssignment.</param>
    /// <returns>The WorkShiftAssignment.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentCreate")]
    WorkShiftAssignmentDataContract AddWorkShiftAssignment(UserDataContract user, TeamDataContract team, DeviceAddressDataContract deviceAddress, WorkShiftDataContract workShift);

    /// <summary>
    /// Adds a WorkShiftAssignmentLite.
    /// </summary>
    /// <param name="workShiftId">The id of the WorkShift of the WorkShiftAssignment.</param>
    /// <param name="userId">The id of the User of the WorkShiftAssignment.</param>
    /// <param name="teamId">The id of the Team of the WorkShiftAssignment.</param>
    /// <param name="deviceAddressId">The id of the DeviceAddress of the WorkShiftAssignment.</param>
    /// <param name="rtlsBadgeId">The id of the RTLS badge of the WorkShiftAssignment.</param>
    /// <returns>The WorkShiftAssignmentLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentCreate")]
    WorkShiftAssignmentLiteDataContract AddWorkShiftAssignmentLite(int workShiftId, int userId, int teamId, int deviceAddressId, int rtlsBadgeId);

    /// <summary>
    /// Adds a list of WorkShiftAssignmentsLite to a WorkShift.
    /// </summary>
    /// <param name="workShiftId">The id of the WorkShift of the WorkShiftAssignmentsLite.</param>
    /// <param name="workShiftAssignments">The WorkShiftAssignments to add.</param>
    /// <returns>The WorkShiftAssignmentsLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentCreate")]
    IEnumerable<WorkShiftAssignmentLiteDataContract> AddWorkShiftAssignmentsLite(int workShiftId, IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments);

    /// <summary>
    /// Updates WorkShiftAssignments.
    /// </summary>
    /// <param name="workShiftAssignments">The WorkShiftAssignments to update.</param>
    /// <param name="cascadeDelete">Indicates whether WorkShiftAssignments must be cascade deleted.</param>
    /// <param name="ownerId">The id of the service agent that initiated the update.</param>
    /// <returns>Information about the update operation.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentUpdate")]
    WorkShiftAssignmentUpdateResultDataContract UpdateWorkShiftAssignments(IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments, bool cascadeDelete, int ownerId);

    /// <summary>
    /// Deletes a WorkShiftAssignment.
    /// </summary>
    /// <param name="workShiftAssignmentId">The id of the WorkShiftAssignment to delete.</param>
    /// <param name="cascadeDelete">Indicates whether WorkShiftAssignments must be cascade deleted.</param>
    /// <param name="ownerId">The id of the service agent that initiated the delete.</param>
    /// <returns>Information about the delete operation.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentDelete")]
    WorkShiftAssignmentOperationResultDataContract DeleteWorkShiftAssignment(int workShiftAssignmentId, bool cascadeDelete, int ownerId);

    /// <summary>
    /// Changes the User and/or DeviceAddress of a WorkShiftAssignment.
    /// </summary>
    /// <param name="workShiftAssignment">The WorkShiftAssignment with the updates.</param>
    /// <returns>The WorkShiftAssignment.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentUpdate")]
    WorkShiftAssignmentDataContract ChangeWorkShiftAssignmentUserDevice(WorkShiftAssignmentDataContract workShiftAssignment);

    /// <summary>
    /// Changes the User and/or DeviceAddress of a WorkShiftAssignmentLite.
    /// </summary>
    /// <param name="workShiftAssignmentLite">The WorkShiftAssignmentLite with the updates.</param>
    /// <returns>The WorkShiftAssignmentLite.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentUpdate")]
    WorkShiftAssignmentLiteDataContract ChangeWorkShiftAssignmentUserDeviceLite(WorkShiftAssignmentLiteDataContract workShiftAssignmentLite);

    /// <summary>
    /// Gets a list of WorkshiftTemplateItems by AssignmentArea.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea.</param>
    /// <returns>The list of WorkShiftTemplateItems.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftTemplateRead")]
    IEnumerable<WorkShiftTemplateItemDataContract> GetWorkshiftTemplateItemsByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Gets a list of WorkshiftTemplateItems by Site.
    /// </summary>
    /// <param name="siteId">The id of the Site.</param>
    /// <returns>The list of WorkShiftTemplateItems.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftTemplateRead")]
    IEnumerable<WorkShiftTemplateItemDataContract> GetWorkshiftTemplateItemsBySite(int siteId);

    /// <summary>
    /// Adds WorkShiftTemplateItems to an AssignmentArea.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea.</param>
    /// <param name="workShiftTemplateItems">The WorkShiftTemplateItems.</param>
    /// <returns>The added WorkShiftTemplateItems.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftTemplateCreate")]
    IEnumerable<WorkShiftTemplateItemDataContract> AddWorkshiftTemplateItemsToAssignmentArea(int assignmentAreaId, IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems);

    /// <summary>
    /// Updates WorkShiftTemplateItems.
    /// </summary>
    /// <param name="workShiftTemplateItems">The WorkShiftTemplateItems to update.</param>
    /// <returns>The updated WorkShiftTemplateItems.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftTemplateUpdate")]
    IEnumerable<WorkShiftTemplateItemDataContract> UpdateWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems);

    /// <summary>
    /// Deletes WorkShiftTemplateItems.
    /// </summary>
    /// <param name="workShiftTemplateItems">The WorkShiftTemplateItems to delete.</param>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftTemplateDelete")]
    void DeleteWorkShiftTemplateItems(IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems);

    /// <summary>
    /// Checks if the assignment area has future work shifts.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea.</param>
    /// <param name="checkFrom">Checks if the area has work shifts from provided time.</param>
    /// <returns>True if there are work shifts; False if not.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftTemplateUpdate")]
    bool CheckAssignmentAreaHasWorkShifts(int assignmentAreaId, DateTime checkFrom);

    /// <summary>
    /// Copies the WorkShiftTemplateItems (if any exist) from one AssignmentArea to another.
    /// </summary>
    /// <param name="assignmentAreaIdFrom">The source AssignmentArea id.</param>
    /// <param name="assignmentAreaIdTo">The target AssignmentArea id.</param>
    /// <returns>The updated WorkShiftTemplateItems.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftTemplateUpdate")]
    IEnumerable<WorkShiftTemplateItemDataContract> CopyWorkshiftTemplateItemsByAssignmentArea(int assignmentAreaIdFrom, int assignmentAreaIdTo);

    /// <summary>
    /// Adds WorkShiftAssignments to a WorkShift.
    /// </summary>
    /// <param name="workShift">The WorkShift.</param>
    /// <param name="workShiftAssignments">The WorkShiftAssignments to add.</param>
    /// <returns>The added WorkShiftAssignments.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentCreate")]
    IEnumerable<WorkShiftAssignmentDataContract> AddWorkShiftAssignmentsToWorkShift(WorkShiftDataContract workShift, IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments);

    /// <summary>
    /// Gets the active WorkShift by AssignmentArea.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea to get from.</param>
    /// <returns>The active WorkShift.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    WorkShiftDataContract GetActiveWorkShiftByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Gets the active / current / first WorkShift by AssignmentArea.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea to get from.</param>
    /// <returns>The active / current / first WorkShift.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    WorkShiftLiteDataContract GetActiveCurrentOrFirstWorkShiftLiteByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Gets the base WorkShift by AssignmentArea.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea to get from.</param>
    /// <returns>The base WorkShift.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    WorkShiftDataContract GetBaseWorkShiftByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Gets the base WorkShift by AssignmentArea.
    /// </summary>
    /// <param name="assignmentAreaId">The id of the AssignmentArea to get from.</param>
    /// <returns>The base WorkShift.</returns>
    [OperationContract]
    [FaultContract(typeof(ModuleOperationServiceFault))]
    [FaultContract(typeof(ModuleCommunicationServiceFault))]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    WorkShiftLiteDataContract GetBaseWorkShiftLiteByAssignmentArea(int assignmentAreaId);

    /// <summary>
    /// Gets the position the selected WorkShift by AssignmentArea relative to the active WorkShift.
    /// </summary>
    /// <param name="workShiftId">The id of the WorkShift to check.</param>
    /// <param name="assignmentAreaId">The id of the AssignmentArea to get from.</param>
    /// <returns>The position the selected WorkShift relative to the active WorkShift.</returns>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    int GetPositionRelativeToActiveWorkShift(int workShiftId, int assignmentAreaId);

    /// <summary>
    /// Set the provided WorkShiftAssignmentsv2.
    /// </summary>
    /// <param name="workShift">The partial WorkShift that contains the SAVersion and LastModified fields.</param>
    /// <param name="workShiftAssignments">The list of added, updated and provided WorkShiftAssignments.</param>
    /// <returns>A WorkShiftAssignmentUpdateResult object.</returns>
    [OperationContract]
    [FaultContract(typeof(LicenseValidationServiceFault))]
    [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
    [FaultContract(typeof(UserAssignmentVersionFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentRead")]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentCreate")]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentUpdate")]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentDelete")]
    [RequireClaim("urn:claim:unite/service", "WorkShiftRead")]
    SetWorkShiftAssignmentsResultDataContract SetWorkShiftAssignments(WorkShiftDataContract workShift, IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments);

    /// <summary>
    /// Adds a new WorkShiftAssignmentTeamRoleCombination.
    /// </summary>
    /// <param name="workShiftAssignmentId">The ID of the WorkShiftAssignment.</param>
    /// <param name="teamId">The ID of the Team.</param>
    /// <param name="roleId">The ID of the Role.</param>
    /// <returns>The created WorkShiftAssignmentTeamRoleCombination.</returns>
    [OperationContract]
    [FaultContract(typeof(ServiceFaults.ItemNotUniqueServiceFault))]
    [FaultContract(typeof(ServiceFaults.ItemNotFoundServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentUpdate")]
    WorkShiftAssignmentTeamRoleCombinationDataContract AddWorkShiftAssignmentTeamRoleCombination(int workShiftAssignmentId, int teamId, int roleId);

    /// <summary>
    /// Deletes a WorkShiftAssignmentTeamRoleCombination.
    /// </summary>
    /// <param name="workShiftAssignmentTeamRoleCombinationId">The ID of the WorkShiftAssignmentTeamRoleCombination to be deleted.</param>
    /// <returns>The ID of the deleted WorkShiftAssignmentTeamRoleCombination.</returns>
    [OperationContract]
    [FaultContract(typeof(ServiceFaults.ItemNotFoundServiceFault))]
    [RequireClaim("urn:claim:unite/service", "WorkShiftAssignmentUpdate")]
    Guid DeleteWorkShiftAssignmentTeamRoleCombination(int workShiftAssignmentTeamRoleCombinationId);
  }
}
