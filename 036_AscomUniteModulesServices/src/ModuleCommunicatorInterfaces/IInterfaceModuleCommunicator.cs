using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using CategoryDataContract = Ascom.Unite.Modules.Services.DataContracts.CategoryDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for Interface
    /// </summary>
    public interface IInterfaceModuleCommunicator
    {
        /// <summary>
        /// Gets the list of Interfaces defined in the specified module.
        /// </summary>
        /// <param name="module">The module to get interface from.</param>
        /// <returns>List of interfaces</returns>
        CategoryDataContract[] GetInterfaces(ModuleDataContract module);

        /// <summary>
        /// Create a new interface.
        /// </summary>
        /// <param name="category">The interface category</param>
        /// <param name="module">The module to add interface to.</param>
        CategoryDataContract AddInterface(CategoryDataContract category, ModuleDataContract module);

        /// <summary>
        /// Update an existing interface.
        /// </summary>
        /// <param name="category">The interface category</param>
        /// <param name="module">The module the interface belongs to.</param>
        void UpdateInterface(CategoryDataContract category, ModuleDataContract module);

        /// <summary>
        /// Delete an existing interface.
        /// </summary>
        /// <param name="category">The interface category</param>
        /// <param name="module">The module to delete category from.</param>
        void DeleteInterface(CategoryDataContract category, ModuleDataContract module);

        /// <summary>
        /// Set interface lock status.
        /// </summary>
        /// <param name="category">The interface category</param>
        /// <param name="locked">the lock status to set.</param>
        /// <param name="module">The module to set interface lock status to.</param>
        void SetInterfaceLock(CategoryDataContract category, bool locked, ModuleDataContract module);
    }
}
