namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// Enumeration of possible UCM operation status codes.
  /// </summary>
  public enum UcmOperationStatusCodes
  {
    /// <summary>
    /// No connection to server.
    /// </summary>
    NotConnected = 100,
    /// <summary>
    /// Other client already connected.
    /// </summary>
    OtherConnected,
    /// <summary>
    /// Data has been modified.
    /// </summary>
    DataModified,
    /// <summary>
    /// Internal error.
    /// </summary>
    InternalError,
    /// <summary>
    /// input validation failed.
    /// </summary>
    InputValidationFailed,
    /// <summary>
    /// Item with such name already exists.
    /// </summary>
    ItemExists,
    /// <summary>
    /// Item not found.
    /// </summary>
    ItemNotFound,
    /// <summary>
    /// Item is read-only.
    /// </summary>
    ItemIsReadOnly,
    /// <summary>
    /// Manual adding limit reached.
    /// </summary>
    CapacityLimitReached,
    /// <summary>
    /// User has no endpoints capable of receiving messages. This basically happens if all devices or messaging gateways are disabled.
    /// </summary>
    NoMessagingEndpointsForUser = 120,
    /// <summary>
    /// Messaging endpoint with the specified name already exists.
    /// </summary>
    MessagingEndpointAlreadyExists,
    /// <summary>
    /// The specified interface is invalid (required an existing ip address).
    /// </summary>
    InvalidInterface
  }
}
