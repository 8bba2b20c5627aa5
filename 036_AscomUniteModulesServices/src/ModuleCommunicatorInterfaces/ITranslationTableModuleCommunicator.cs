using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using TranslationTableDataContract = Ascom.Unite.Modules.Services.DataContracts.TranslationTableDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for translation tables
    /// </summary>
    public interface ITranslationTableModuleCommunicator
    {
        /// <summary>
        /// Adds a translation table to the specified module
        /// </summary>
        /// <param name="translationTable">The translation table to be added</param>
        /// <param name="module">The module that the translation table should be added to</param>
        void AddTranslationTable(TranslationTableDataContract translationTable, ModuleDataContract module);

        /// <summary>
        /// Deletes a table by id in the specified module
        /// </summary>
        /// <param name="id">The translation table to be deleted</param>
        /// <param name="module">The module that the translation table should be deleted from</param>
        void DeleteTranslationTable(int id, ModuleDataContract module);

        /// <summary>
        /// Gets the translation table by id in the specified module
        /// </summary>
        /// <param name="id">The translation table to be retrieved</param>
        /// <param name="module">The module to query the translation table from</param>
        /// <returns>The translation table with the specified id</returns>
        TranslationTableDataContract GetTranslationTable(int id, ModuleDataContract module);

        /// <summary>
        /// Gets a list of Ids for all tables defined in the specified module
        /// </summary>
        /// <param name="module">The module to get table id's from</param>
        /// <returns>List of table ids</returns>
        int[] GetTranslationTableIdList(ModuleDataContract module);
    
    }
}
