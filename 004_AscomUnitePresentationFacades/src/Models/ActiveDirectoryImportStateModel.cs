namespace Ascom.Unite.Presentation.Facades.Models
{
  /// <summary>
  /// Represents the actual state of the Active Directory import
  /// </summary>
  public enum ActiveDirectoryImportStateModel
  {
    /// <summary>
    /// The initial state. A new sync is required in order to start the import. It can be triggered by a user or by a scheduled action.
    /// </summary>
    SyncRequired,

    /// <summary>
    /// The sync operation is being initializing.
    /// </summary>
    InitializingSync,

    /// <summary>
    /// Contains a value indicating whether an import is currently in progress.
    /// </summary>
    InProgress,

    /// <summary>
    /// The import operation has been started and has finished with a success.
    /// </summary>
    Succeeded,

    /// <summary>
    /// The import operation has been started and has finished in a fault state.
    /// </summary>
    Failed,
    /// <summary>
    /// A state one screen tests for that this version has no group state of: no group carries
    /// it.
    /// </summary>
    ActiveDirectoryPermissionIssue = 5
  }
}
