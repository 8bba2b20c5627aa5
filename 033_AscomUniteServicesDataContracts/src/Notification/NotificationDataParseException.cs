/*
 * A plain Exception subclass with the three usual constructors, each passing its message and inner
 * exception to the base.
 */
using System;

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class NotificationDataParseException : Exception
  {
    public NotificationDataParseException()
    {
    }

    public NotificationDataParseException(string message)
      : base(message)
    {
    }

    public NotificationDataParseException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
