/*
 * Converts a module synchronization record, with its progress counts, state, kind, action and
 * result text, into its data contract, and writes the progress fields from a contract back onto an
 * existing record.
 */
namespace Ascom.Unite.Services.Data.Converters
{
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;

    internal static class ModuleSynchronizationConverter
    {
        public static ModuleSynchronizationDataContract Convert(this ModuleSynchronization moduleSynchronization)
        {
            // Module must be set, because its Id is read without a null check and a null module
            // throws NullReferenceException.
            return new ModuleSynchronizationDataContract()
            {
                Id = moduleSynchronization.Id,
                Timestamp = moduleSynchronization.Timestamp,
                SyncId = moduleSynchronization.SyncId,
                State = (ModuleSynchronizationStateDataContract)moduleSynchronization.State,
                TotalCount = moduleSynchronization.TotalCount,
                CurrentCount = moduleSynchronization.CurrentCount,
                Kind = (ModuleSynchronizationKindDataContract)moduleSynchronization.Kind,
                Action = (ModuleSynchronizationActionDataContract)moduleSynchronization.Action,
                ResultDescription = moduleSynchronization.ResultDescription,
                ModuleId = moduleSynchronization.Module.Id
            };
        }

        /// <summary>
        /// Updates only the sync id, state, both counts, action and result text; Id, Timestamp,
        /// Kind and the module link keep their current values, so a Kind given in the contract is
        /// not written back.
        /// </summary>
        public static void Populate(this ModuleSynchronization target, ModuleSynchronizationDataContract source)
        {
            target.SyncId = source.SyncId;
            target.State = (int)source.State;
            target.TotalCount = source.TotalCount;
            target.CurrentCount = source.CurrentCount;
            target.Action = (int)source.Action;
            target.ResultDescription = source.ResultDescription;
        }
    }
}
