namespace Ascom.Unite.Modules.Services.DataContracts
{
    /// <summary>
    /// Numeric status codes returned in OperationStatusDataContract.Status. Values are part of the
    /// wire contract, so existing numbers must not change.
    /// </summary>
    public enum OperationStatusCodes
    {
        /// <summary>
        /// Error code for successful operation.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// No user is connected to the telligence client.
        /// </summary>
        NotConnected = 100,

        /// <summary>
        /// Another user is connected to the telligence client.
        /// </summary>
        OtherConnected = 101,

        /// <summary>
        /// The requested item was modified in the database.
        /// </summary>
        DataModified = 102,

        /// <summary>
        /// Internal error.
        /// </summary>
        InternalError = 103,

        /// <summary>
        /// The supplied data failed a sanity check.
        /// </summary>
        InputValidationFailed = 104,

        /// <summary>
        /// The requested item already exists.
        /// </summary>
        ItemExists = 105,

        /// <summary>
        /// The requested item does not exist.
        /// </summary>
        ItemNotFound = 106,

        /// <summary>
        /// The requested item is read-only.
        /// </summary>
        ItemIsReadOnly = 107,

        /// <summary>
        /// The requested item was not created as its database limit has been reached.
        /// </summary>
        CapacityLimitReached = 108,

        /// <summary>
        /// A specified user has no messaging endpoints.
        /// </summary>
        NoMessagingEndpointsForUser = 120,

        /// <summary>
        /// A specified messaging endpoint already exists.
        /// </summary>
        MessagingEnpointAlreadyExists = 121,

        /// <summary>
        /// The used interface name is incorrect / not supported / not available
        /// </summary>
        InvalidInterface = 122,
    }
}
