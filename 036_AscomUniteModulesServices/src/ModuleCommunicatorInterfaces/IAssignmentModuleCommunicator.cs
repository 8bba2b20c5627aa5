using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for assignments
    /// </summary>
    public interface IAssignmentModuleCommunicator
    {
        /// <summary>
        /// Sets assignment data for the specified module using protocol version 1
        /// </summary>
        /// <param name="assignments">A list of assignments</param>
        /// <param name="module">A module</param>
        void SetAssignments1(AssignmentDataContract1[] assignments, ModuleDataContract module);

        /// <summary>
        /// Sets assignment data for the specified module using protocol version 2
        /// </summary>
        /// <param name="locationIds">A list of location Ids</param>
        /// <param name="assignments">A list of assignments</param>
        /// <param name="module">A module</param>
        void SetAssignments2(int[] locationIds, AssignmentDataContract2[] assignments, ModuleDataContract module);

        /// <summary>
        /// Sets assignment data for the specified module using protocol version 3
        /// </summary>
        /// <param name="locationIds">A list of location Ids</param>
        /// <param name="assignments">A list of assignment Ids</param>
        /// <param name="module">A module</param>
        void SetAssignments3(int[] locationIds, string[] assignments, ModuleDataContract module);
    }
}
