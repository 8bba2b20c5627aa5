using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using NumberPlanDataContract = Ascom.Unite.Modules.Services.DataContracts.NumberPlanDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for Number Plan Operating Mode.
    /// </summary>
    public interface INumberPlanModuleCommunicator
    {
        /// <summary>
        /// Gets the operating mode from the specified module
        /// </summary>
        /// <param name="module">The module from where the operating mode should be returned</param>
        /// <returns>The Operating Mode defined in the specified module</returns>
        NumberPlanDataContract GetNumberPlanOperatingMode(ModuleDataContract module);

        /// <summary>
        /// Set the operating mode for the specified module
        /// </summary>
        /// <param name="module">The module from where the operating mode should be set</param>
        /// <param name="numberPlan">The number plan that should have operating mode set</param>
        void SetNumberPlanOperatingMode(NumberPlanDataContract numberPlan, ModuleDataContract module);
    }
}
