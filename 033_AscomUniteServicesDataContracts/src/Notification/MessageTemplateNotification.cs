/*
 * Announces that a message template, identified by a Guid, was added, updated or deleted. Each
 * factory pairs the id with one topic constant, the constructor stores it and calls JsonifyMe, and
 * Parse restores the notification with UnJsonify.
 */
using Newtonsoft.Json;
using System;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class MessageTemplateNotification : EntityNotificationBase
  {
    public const string UpdatedTopic = "MessageTemplateUpdated 8A6DFC00-A572-44DE-B0A8-0AED3ACA843A";
    public const string AddedTopic = "MessageTemplateAdded 34DA59C0-B6FE-4765-8A2B-6205436F9BD5";
    public const string DeletedTopic = "MessageTemplateDeleted 6F97B253-6851-4A44-9974-9FCDAE563644";

    /// <summary>
    /// The three factories differ only in topic. No timestamp is carried because the base is
    /// EntityNotificationBase, not TimeStampEntityNotification, so the Guid alone identifies the
    /// template.
    /// </summary>
    [JsonConstructor]
    protected MessageTemplateNotification(Guid id, string? topic = null)
      : base(topic)
    {
      Id = id;
      JsonifyMe();
    }
    public Guid Id { get; private set; }

    public static MessageTemplateNotification Parse(NotificationData data)
    {
      return UnJsonify<MessageTemplateNotification>(data);
    }

    public static MessageTemplateNotification Updated(Guid id)
    {
      return new MessageTemplateNotification(id, UpdatedTopic);
    }

    public static MessageTemplateNotification Added(Guid id)
    {
      return new MessageTemplateNotification(id, AddedTopic);
    }

    public static MessageTemplateNotification Deleted(Guid id)
    {
      return new MessageTemplateNotification(id, DeletedTopic);
    }
  }
}
