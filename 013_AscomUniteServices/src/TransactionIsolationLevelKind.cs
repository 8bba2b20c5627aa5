namespace Ascom.Unite.Services
{
    using System.Transactions;

    /// <summary>
    /// Values that represent transaction isolation levels that are convertible to <see cref="System.Transactions.IsolationLevel"/> and <see cref="System.Data.IsolationLevel"/> values.
    /// </summary>
    public enum TransactionIsolationLevelKind
    {
        /// <summary>
        /// Inherit the top most caller's <see cref="System.Transactions.IsolationLevel"/> or <see cref="System.Data.IsolationLevel"/> configuration
        /// value.  If none is configured use the default value for the underlying API (e.g.: for transaction scopes it means inherit
        /// the caller's current transaction; for sql client it means that the connection will actually use the real isolation level
        /// from the actual physical connection to the database).
        /// </summary>
        /// <remarks>
        /// The name could be misleading - the System.Transactions namespace is inconsistent in the way this isolation level is handled
        /// In the documentation here:
        /// http://msdn.microsoft.com/en-us/library/system.transactions.isolationlevel.aspx
        /// It states that "Inherit - Cannot start a transaction with this isolation level. If a transaction is started with this isolation
        /// level an ArgumentException is thrown." This means it can never be used to create a TransactionScope instance.
        /// In reality this is not the case because <see cref="TransactionScope"/> constructors take a a <see cref="System.Transactions.TransactionScopeOption"/>
        /// as a constructor argument and if <see cref="System.Transactions.TransactionScopeOption.RequiresNew"/> is specified EVEN IF THERE IS CURRENTLY
        /// NO AMBIENT TRANSACTION, <see cref="System.Transactions.IsolationLevel.Unspecified"/> isolation level can be set via the <see cref="TransactionOptions"/>
        /// property initializer constructor argument. This can then be passed to the <see cref="TransactionScope"/> instance.
        /// The result is a TransactionScope instance which will be created and will return true for Current != null, but all enlisted
        /// resource managers will see no transaction - confusing (to say the least).
        /// </remarks>
        InheritFromCaller = 0,

        /// <summary>
        /// Pending changes from more highly isolated transactions cannot be overwritten.
        /// </summary>
        ReadCommitted = 1,

        /// <summary>
        /// A range lock is placed on the DataSet, preventing other users from updating or inserting rows into the dataset until the transaction is complete.
        /// </summary>
        Serializable = 2,

        /// <summary>
        /// No transaction will be offered.
        /// </summary>
        None = 3
    }
}
