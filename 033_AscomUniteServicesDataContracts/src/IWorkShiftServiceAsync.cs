/*
 * Declares the asynchronous Begin/End form of the work shift service contract. Callers use it to
 * read and change work shifts, work shift assignments and work shift template items without
 * blocking. For each operation, the Begin method starts the call and returns an IAsyncResult, and
 * WCF later invokes the callback. The caller then passes that same IAsyncResult to the End method
 * of the same name, which returns the result or throws a declared fault as a FaultException of
 * that fault type. WCF pairs Begin and End by the name after the prefix, so renaming one side
 * alone breaks the pair.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Namespace and Name together form the contract's wire identity, so the contract appears as
    /// IWorkShiftService rather than under this interface's type name. Changing either value stops
    /// it matching a service that exposes these operations under the current values.
    /// </summary>
    [ServiceContract(Namespace = WcfNamespace.BaseNamespace, Name = "IWorkShiftService")]
    public interface IWorkShiftServiceAsync : IServiceBase
    {
        /// <summary>
        /// GetWorkShift sends one work shift id and ends with a single WorkShiftDataContract.
        /// asyncState comes back unchanged in IAsyncResult.AsyncState, which lets one callback tell
        /// concurrent calls apart. Parameter names become message part names, so renaming them
        /// changes the wire contract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShift(
            int workshiftId,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// End methods carry no OperationContract, because WCF finds them through the End prefix
        /// and the shared name. Faults declared on the Begin method are thrown here, not from
        /// Begin.
        /// </summary>
        WorkShiftDataContract EndGetWorkShift(IAsyncResult result);

        /// <summary>
        /// Sends an assignment area id plus a start and an end DateTime, and ends with a sequence
        /// of work shifts.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftsByDate(
            int assignmentAreaId,
            DateTime startDate,
            DateTime endDate,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftDataContract> EndGetWorkShiftsByDate(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftsBySite(
            int siteId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftDataContract> EndGetWorkShiftsBySite(IAsyncResult result);

        /// <summary>
        /// Takes the same parameters and returns the same type as GetWorkShiftsByDate. The two
        /// differ only in operation name, so swapping one Begin call for the other still compiles.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGenerateAndGetWorkShiftsByDate(
            int assignmentAreaId,
            DateTime startDate,
            DateTime endDate,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftDataContract> EndGenerateAndGetWorkShiftsByDate(IAsyncResult result);

        /// <summary>
        /// Sends the area id together with a whole sequence of WorkShiftKindDataContract objects,
        /// not their ids.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftsByWorkShiftKinds(
            int assignmentAreaId,
            IEnumerable<WorkShiftKindDataContract> workShiftKinds,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftDataContract> EndGetWorkShiftsByWorkShiftKinds(
            IAsyncResult result);

        /// <summary>
        /// Reads one assignment by id. The operation after it takes a sequence of ids and returns a
        /// sequence of assignments.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftAssignment(
            int workShiftAssignmentId,
            AsyncCallback callback,
            object asyncState);

        WorkShiftAssignmentDataContract EndGetWorkShiftAssignment(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftAssignments(
            IEnumerable<int> workShiftAssignmentIds,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftAssignmentDataContract> EndGetWorkShiftAssignments(
            IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftAssignmentsBySite(
            int siteId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftAssignmentDataContract> EndGetWorkShiftAssignmentsBySite(
            IAsyncResult result);

        /// <summary>
        /// Reads the assignments of one work shift by its id.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftAssignmentsByWorkShift(
            int workShiftId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftAssignmentDataContract> EndGetWorkShiftAssignmentsByWorkShift(
            IAsyncResult result);

        /// <summary>
        /// Same input as GetWorkShiftAssignmentsByWorkShift, but it ends with
        /// WorkShiftAssignmentSmallDataContract items instead of full assignment contracts.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShiftAssignmentsSmallByWorkShift(
            int workShiftId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftAssignmentSmallDataContract> EndGetWorkShiftAssignmentsSmallByWorkShift(
            IAsyncResult result);

        /// <summary>
        /// Sends four whole contracts (user, team, device address and work shift) and ends with the
        /// single created assignment contract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginAddWorkShiftAssignment(
            UserDataContract user,
            TeamDataContract team,
            DeviceAddressDataContract deviceAddress,
            WorkShiftDataContract workShift,
            AsyncCallback callback,
            object asyncState);

        WorkShiftAssignmentDataContract EndAddWorkShiftAssignment(IAsyncResult result);

        /// <summary>
        /// Sends a batch of assignments with a cascadeDelete flag and an ownerId. It also declares
        /// ModifyExternalAssignmentServiceFault, so callers must handle that fault type as well as
        /// the three common ones. The result is an update result contract, not the assignments
        /// themselves.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
        IAsyncResult BeginUpdateWorkShiftAssignments(
            IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments,
            bool cascadeDelete,
            int ownerId,
            AsyncCallback callback,
            object asyncState);

        WorkShiftAssignmentUpdateResultDataContract EndUpdateWorkShiftAssignments(
            IAsyncResult result);

        /// <summary>
        /// Takes the same cascadeDelete and ownerId arguments as UpdateWorkShiftAssignments, but
        /// only for one assignment id, and it does not declare
        /// ModifyExternalAssignmentServiceFault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginDeleteWorkShiftAssignment(
            int workShiftAssignmentId,
            bool cascadeDelete,
            int ownerId,
            AsyncCallback callback,
            object asyncState);

        WorkShiftAssignmentOperationResultDataContract EndDeleteWorkShiftAssignment(
            IAsyncResult result);

        /// <summary>
        /// Sends a whole assignment contract and ends with an assignment contract.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginChangeWorkShiftAssignmentUserDevice(
            WorkShiftAssignmentDataContract workShiftAssignment,
            AsyncCallback callback,
            object asyncState);

        WorkShiftAssignmentDataContract EndChangeWorkShiftAssignmentUserDevice(
            IAsyncResult result);

        /// <summary>
        /// Reads template items for one assignment area. The next operation reads them for a site
        /// instead.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkshiftTemplateItemsByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftTemplateItemDataContract> EndGetWorkshiftTemplateItemsByAssignmentArea(
            IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkshiftTemplateItemsBySite(
            int siteId,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftTemplateItemDataContract> EndGetWorkshiftTemplateItemsBySite(
            IAsyncResult result);

        /// <summary>
        /// Sends an area id and a sequence of template items, and ends with a sequence of template
        /// items.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginAddWorkshiftTemplateItemsToAssignmentArea(
            int assignmentAreaId,
            IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftTemplateItemDataContract> EndAddWorkshiftTemplateItemsToAssignmentArea(
            IAsyncResult result);

        /// <summary>
        /// Update and Delete below both take only the item sequence, with no area id.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginUpdateWorkShiftTemplateItems(
            IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftTemplateItemDataContract> EndUpdateWorkShiftTemplateItems(
            IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginDeleteWorkShiftTemplateItems(
            IEnumerable<WorkShiftTemplateItemDataContract> workShiftTemplateItems,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Even with no result, End must still be called: it completes the call and is where any
        /// fault surfaces.
        /// </summary>
        void EndDeleteWorkShiftTemplateItems(IAsyncResult result);

        /// <summary>
        /// Sends an area id and one checkFrom DateTime, and ends with a bool.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginCheckAssignmentAreaHasWorkShifts(
            int assignmentAreaId,
            DateTime checkFrom,
            AsyncCallback callback,
            object asyncState);

        bool EndCheckAssignmentAreaHasWorkShifts(IAsyncResult result);

        /// <summary>
        /// Both area ids are plain ints in from-then-to order, so arguments passed in the wrong
        /// order still compile.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginCopyWorkshiftTemplateItemsByAssignmentArea(
            int assignmentAreaIdFrom,
            int assignmentAreaIdTo,
            AsyncCallback callback,
            object asyncState);

        IEnumerable<WorkShiftTemplateItemDataContract> EndCopyWorkshiftTemplateItemsByAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Just adds the passed work shift assignment. A work shift with the same id
        /// should already exists, and all assignments with the same id get replaced.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
        IAsyncResult BeginAddWorkShiftAssignmentsToWorkShift(
            WorkShiftDataContract workShift,
            IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Besides the three common faults, this operation also declares
        /// ModifyExternalAssignmentServiceFault, as UpdateWorkShiftAssignments does.
        /// </summary>
        IEnumerable<WorkShiftAssignmentDataContract> EndAddWorkShiftAssignmentsToWorkShift(IAsyncResult result);

        /// <summary>
        /// The active and base reads that follow have identical signatures, each taking an area id
        /// and returning one WorkShiftDataContract, so only the name selects between them.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetActiveWorkShiftByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        WorkShiftDataContract EndGetActiveWorkShiftByAssignmentArea(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(ModuleOperationServiceFault))]
        [FaultContract(typeof(ModuleCommunicationServiceFault))]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetBaseWorkShiftByAssignmentArea(
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        WorkShiftDataContract EndGetBaseWorkShiftByAssignmentArea(IAsyncResult result);

        /// <summary>
        /// Declares only LicenseValidationServiceFault; the two module fault types are not part of
        /// this operation's contract. It takes both a work shift id and an area id.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetPositionRelativeToActiveWorkShift(
            int workShiftId,
            int assignmentAreaId,
            AsyncCallback callback,
            object asyncState);

        int EndGetPositionRelativeToActiveWorkShift(
            IAsyncResult result);


        /// <summary>
        /// WorkShift get page
        /// </summary>
        /// <param name="index">Index of beginning item</param>
        /// <param name="batchCount">Page size</param>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(LicenseValidationServiceFault))]
        IAsyncResult BeginGetWorkShifts(
            int index,
            int batchCount,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Ends with a WorkShiftResultDataContract rather than a sequence, and, like the operation
        /// above, declares only the license fault.
        /// </summary>
        WorkShiftResultDataContract EndGetWorkShifts(IAsyncResult result);

        /// <summary>
        /// Takes the same two arguments as AddWorkShiftAssignmentsToWorkShift. It is the only
        /// operation here that declares UserAssignmentVersionFault, and it declares neither module
        /// fault.
        /// </summary>
        [OperationContract(AsyncPattern = true)]

        [FaultContract(typeof(LicenseValidationServiceFault))]
        [FaultContract(typeof(ModifyExternalAssignmentServiceFault))]
        [FaultContract(typeof(UserAssignmentVersionFault))]
        IAsyncResult BeginSetWorkShiftAssignments(
            WorkShiftDataContract workShift,
            IEnumerable<WorkShiftAssignmentDataContract> workShiftAssignments,
            AsyncCallback callback,
            object asyncState);

        /// <summary>
        /// Ends with a SetWorkShiftAssignmentsResultDataContract rather than the assignment
        /// sequence that AddWorkShiftAssignmentsToWorkShift returns.
        /// </summary>
        SetWorkShiftAssignmentsResultDataContract EndSetWorkShiftAssignments(IAsyncResult result);
    }
}
