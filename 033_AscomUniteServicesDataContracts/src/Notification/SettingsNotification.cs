/*
 * Describes a change to application settings as a topic-tagged notification: one setting value, a
 * metadata change, a deletion, a batch of added/updated and deleted keys within a category, or a
 * category change. Static factories choose the topic constant and pass only the constructor
 * arguments that topic uses. The constructor normalizes a missing category key and missing key
 * lists before calling JsonifyMe. Parse rebuilds an instance from NotificationData through the
 * base UnJsonify helper. SettingType reports the value kind from whichever typed value field is
 * set.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public class SettingsNotification : EntityNotificationBase
    {
        /// <summary>
        /// The factories below pass one of these constants as the notification topic.
        /// </summary>
        public const string AddedOrUpdatedTopic = "SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C";
        public const string MetaDataUpdatedTopic = "SettingsMetaDataUpdated 25A58D69-0473-4A60-A810-D69B1F32252C";
        public const string DeletedTopic = "SettingsDeleted 6EAB24A2-8C65-4BE6-9928-ED29A67FE7A6";
        public const string MultiAddedUpdatedOrDeletedTopic = "SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7";

        public const string CategoryAddedOrUpdatedTopic = "SettingsCategoryAddedOrUpdated 478154DB-61C9-420B-912B-52269E7AA743";
        public const string CategoryDeletedTopic = "SettingsCategoryDeleted A6FC76A3-F7F7-4175-9B17-EDF743F1C731";

        public enum ApplicationSettingTypeEnum
        {
            Integer,
            String,
            DateTime,
            TimeSpan,
            Boolean
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor when deserializing and binds JSON properties to
        /// parameters by name, so each parameter name has to keep matching its property. A null
        /// categoryKey becomes an empty string and null key lists become empty lists. Key itself
        /// may stay null, since the multi and category factories pass null for it.
        /// </summary>
        [JsonConstructor]
        public SettingsNotification(Guid applicationIdentifier, string categoryKey, string key, int? intValue = null, bool? boolValue = null, string stringValue = null, DateTime? dateTimeValue = null, TimeSpan? timeSpanValue = null, string topic = null, int? messagingGroupId = null, IEnumerable<string> addedOrUpdatedSettingKeys = null, IEnumerable<string> deletedSettingKeys = null)
            : base(topic)
        {
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey ?? string.Empty;
            Key = key;
            IntValue = intValue;
            BoolValue = boolValue;
            StringValue = stringValue;
            DateTimeValue = dateTimeValue;
            TimeSpanValue = timeSpanValue;
            MessagingGroupId = messagingGroupId;

            // ToList gives the instance its own list, so later changes to the caller's sequence do
            // not show up in the notification.
            AddedOrUpdatedSettingKeys = addedOrUpdatedSettingKeys?.ToList() ?? new List<string>();
            DeletedSettingKeys = deletedSettingKeys?.ToList() ?? new List<string>();

            // JsonifyMe is called only once every property holds its final value.
            JsonifyMe();
        }

        public static SettingsNotification Parse(NotificationData data) => UnJsonify<SettingsNotification>(data);

        public Guid ApplicationIdentifier { get; private set; }

        public string CategoryKey { get; private set; }
        public string Key { get; private set; }

        public int? IntValue { get; private set; }
        public bool? BoolValue { get; private set; }
        public string StringValue { get; private set; }
        public DateTime? DateTimeValue { get; private set; }
        public TimeSpan? TimeSpanValue { get; private set; }

        public int? MessagingGroupId { get; private set; }

        public List<string> AddedOrUpdatedSettingKeys { get; private set; }
        public List<string> DeletedSettingKeys { get; private set; }

        /// <summary>
        /// Checks run in the order Boolean, Integer, DateTime, TimeSpan, and the first non-null one
        /// wins. When none is set, the result is String; this happens when only StringValue is
        /// given or when no value is given, as in MetaDataUpdated or Deleted. Example: intValue 5
        /// with boolValue true yields Boolean.
        /// </summary>
        public ApplicationSettingTypeEnum SettingType
        {
            get
            {
                if (BoolValue != null)
                {
                    return ApplicationSettingTypeEnum.Boolean;
                }
                if (IntValue != null)
                {
                    return ApplicationSettingTypeEnum.Integer;
                }
                if (DateTimeValue != null)
                {
                    return ApplicationSettingTypeEnum.DateTime;
                }
                if (TimeSpanValue != null)
                {
                    return ApplicationSettingTypeEnum.TimeSpan;
                }

                return ApplicationSettingTypeEnum.String;
            }
        }

        /// <summary>
        /// Passes an empty category key and leaves MessagingGroupId null; the overload below takes
        /// both.
        /// </summary>
        public static SettingsNotification AddedOrUpdated(Guid appIdentifier, string key, int? intValue = null, bool? boolValue = null, string stringValue = null, DateTime? dateTimeValue = null, TimeSpan? timeSpanValue = null)
        {
            return new SettingsNotification(appIdentifier, String.Empty, key, intValue, boolValue, stringValue, dateTimeValue, timeSpanValue, AddedOrUpdatedTopic);
        }

        public static SettingsNotification AddedOrUpdated(Guid appIdentifier, string categoryKey, string key, int? intValue = null,
            bool? boolValue = null, string stringValue = null, DateTime? dateTimeValue = null, TimeSpan? timeSpanValue = null,
            int? messagingGroupId = null)
        {
            return new SettingsNotification(appIdentifier, categoryKey, key, intValue, boolValue, stringValue, dateTimeValue, timeSpanValue, AddedOrUpdatedTopic, messagingGroupId);
        }

        /// <summary>
        /// Carries only identifiers, so every value field stays null and SettingType reads as
        /// String.
        /// </summary>
        public static SettingsNotification MetaDataUpdated(Guid appIdentifier, string categoryKey, string key)
        {
            return new SettingsNotification(appIdentifier, categoryKey, key, topic: MetaDataUpdatedTopic);
        }

        public static SettingsNotification Deleted(Guid appIdentifier, string key)
        {
            return new SettingsNotification(appIdentifier, String.Empty, key, topic: DeletedTopic);
        }

        public static SettingsNotification Deleted(Guid appIdentifier, string categoryKey, string key, int? messagingGroupId = null)
        {
            return new SettingsNotification(appIdentifier, categoryKey, key, topic: DeletedTopic, messagingGroupId: messagingGroupId);
        }

        /// <summary>
        /// Key is null here; the changed keys travel in the two lists instead, and a null list
        /// arrives as an empty one.
        /// </summary>
        public static SettingsNotification MultiAddedUpdatedOrDeleted(Guid appIdentifier, string categoryKey, IEnumerable<string> addedOrUpdatedSettingKeys, IEnumerable<string> deletedSettingKeys)
        {
            return new SettingsNotification(appIdentifier, categoryKey, null, topic: MultiAddedUpdatedOrDeletedTopic, addedOrUpdatedSettingKeys: addedOrUpdatedSettingKeys, deletedSettingKeys: deletedSettingKeys);
        }

        /// <summary>
        /// Category events carry no setting key, only the category key.
        /// </summary>
        public static SettingsNotification CategoryAddedOrUpdated(Guid appIdentifier, string categoryKey)
        {
            return new SettingsNotification(appIdentifier, categoryKey, null, topic: CategoryAddedOrUpdatedTopic);
        }

        public static SettingsNotification CategoryDeleted(Guid appIdentifier, string categoryKey)
        {
            return new SettingsNotification(appIdentifier, categoryKey, null, topic: CategoryDeletedTopic);
        }
    }
}
