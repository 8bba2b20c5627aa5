// Stand-in for the ChinhDo.Transactions file manager (not served): the members Ascom.Unite.AutoUpdater calls.
namespace ChinhDo.Transactions
{
    /// <summary>
    /// File operations that take part in the ambient transaction.
    /// </summary>
    public interface IFileManager
    {
        /// <summary>Deletes a file; a rollback brings it back.</summary>
        void Delete(string path);

        /// <summary>Deletes a directory with its content; a rollback brings it back.</summary>
        void DeleteDirectory(string path);
    }
}
