/*
 * Converts a module fault to its data contract and copies contract values back onto an existing
 * fault; the kind fields are kept as integers in the model and cast to and from the contract
 * enums.
 */
namespace Ascom.Unite.Services.Data.Converters
{
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class ModuleFaultConverter
    {
        public static ModuleFaultDataContract Convert(this ModuleFault moduleFault)
        {
            // Casting an int to an enum does not check the value, so a stored number with no
            // matching member passes through; a fault without a module gets ModuleId 0.
            return new ModuleFaultDataContract()
            {
                Id = moduleFault.Id,
                Kind = (ModuleFaultKindDataContract)moduleFault.Kind,
                ExceptionKind = (ModuleFaultExceptionKindDataContract)moduleFault.ExceptionKind,
                SynchronizationKind = (ModuleSynchronizationKindDataContract)moduleFault.SynchronizationKind,
                ModuleId = moduleFault.Module != null ? moduleFault.Module.Id : 0,
                Timestamp = moduleFault.Timestamp,
                Description = moduleFault.Description
            };
        }

        /// <summary>
        /// Writes only the three kinds and the description; Id, Timestamp and the module link keep
        /// their current values.
        /// </summary>
        public static void Populate(this ModuleFault target, ModuleFaultDataContract source)
        {
            target.ExceptionKind = (int)source.ExceptionKind;
            target.Kind = (int)source.Kind;
            target.SynchronizationKind = (int)source.SynchronizationKind;
            target.Description = source.Description;
        }
    }
}
