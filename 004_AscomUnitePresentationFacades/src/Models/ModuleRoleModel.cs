using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for assign a role to a module
    /// </summary>
    public class ModuleRoleModel
    {
        /// <summary>
        /// ID describing either a specific module by its ID or all modules in the system
        /// </summary>
        public int ModuleId { get; set; }

        /// <summary>
        /// Role to assign to the module
        /// </summary>
        public ModuleRoleDataContract.RoleKeySpec RoleKey { get; set; }
    }
}
