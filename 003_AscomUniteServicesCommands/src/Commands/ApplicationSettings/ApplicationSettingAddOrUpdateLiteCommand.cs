/*
 * Describes one setting value to add or update, carrying only the identity, the keys and the
 * value, without definition metadata. The value sits in one of five nullable members. SettingType
 * and ValueString both read these members in the same order (Boolean, Integer, DateTime, TimeSpan,
 * String), so they agree on which value counts. Validate checks the application id and the key
 * lengths, and rejects a command that sets more than one value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
    [DataContract]
    public class ApplicationSettingAddOrUpdateLiteCommand : Command
    {
        public ApplicationSettingAddOrUpdateLiteCommand()
        { }

        /// <summary>
        /// Each typed constructor sets the identity, the keys and just one value member, so
        /// SettingType reports the matching type.
        /// </summary>
        public ApplicationSettingAddOrUpdateLiteCommand(Guid applicationIdentifier, string categoryKey, string settingKey,
            bool boolValue)
        {
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey;
            SettingKey = settingKey;
            BoolValue = boolValue;
        }

        public ApplicationSettingAddOrUpdateLiteCommand(Guid applicationIdentifier, string categoryKey, string settingKey,
            int intValue)
        {
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey;
            SettingKey = settingKey;
            IntValue = intValue;
        }

        public ApplicationSettingAddOrUpdateLiteCommand(Guid applicationIdentifier, string categoryKey, string settingKey,
            string stringValue)
        {
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey;
            SettingKey = settingKey;
            StringValue = stringValue;
        }

        public ApplicationSettingAddOrUpdateLiteCommand(Guid applicationIdentifier, string categoryKey, string settingKey,
            DateTime dateTimeValue)
        {
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey;
            SettingKey = settingKey;
            DateTimeValue = dateTimeValue;
        }

        public ApplicationSettingAddOrUpdateLiteCommand(Guid applicationIdentifier, string categoryKey, string settingKey,
            TimeSpan timeSpanValue)
        {
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey;
            SettingKey = settingKey;
            TimeSpanValue = timeSpanValue;
        }

        [DataMember][Required]
        public Guid ApplicationIdentifier { get; set; }
        [DataMember]
        public string CategoryKey { get; set; }
        [DataMember]
        public string SettingKey { get; set; }
        [DataMember]
        public int? MessagingGroup_Id { get; set; }
        [DataMember]
        public int? Integration_Id { get; set; }
        [DataMember]
        public bool? BoolValue { get; set; }
        [DataMember]
        public int? IntValue { get; set; }
        [DataMember]
        public DateTime? DateTimeValue { get; set; }
        [DataMember]
        public TimeSpan? TimeSpanValue { get; set; }
        [DataMember]
        public string StringValue { get; set; }

        /// <summary>
        /// Taken from the first set value in precedence order. With nothing set, or with only
        /// StringValue set, the type is String.
        /// </summary>
        public ApplicationSettingTypeEnum SettingType
        {
            get
            {
                if (BoolValue.HasValue)
                    return ApplicationSettingTypeEnum.Boolean;
                if(IntValue.HasValue)
                    return ApplicationSettingTypeEnum.Integer;
                if (DateTimeValue.HasValue)
                    return ApplicationSettingTypeEnum.DateTime;
                if (TimeSpanValue.HasValue)
                    return ApplicationSettingTypeEnum.TimeSpan;
                return ApplicationSettingTypeEnum.String;
            }
        }

        /// <summary>
        /// Gives the chosen value as text in a fixed format: true gives "True" and 42 gives "42"
        /// under any culture. A DateTime is cut to whole seconds as yyyy-MM-dd HH:mm:ss, and a
        /// TimeSpan of 90 minutes gives "01:30:00". The result is null when no value is set.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (BoolValue.HasValue) return BoolValue.Value.ToString();
            if(IntValue.HasValue) return IntValue.Value.ToString(CultureInfo.InvariantCulture);
            if(DateTimeValue.HasValue) return DateTimeValue.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if(TimeSpanValue.HasValue) return TimeSpanValue.Value.ToString();
            return StringValue;
            }
        }

        /// <summary>
        /// Counts the set values. StringValue counts whenever it is non-null, so an empty string
        /// counts as set.
        /// </summary>
        protected int ValueCount => ((BoolValue.HasValue ? 1 : 0) +
                                            (IntValue.HasValue ? 1 : 0) +
                                            (StringValue != null ? 1 : 0) +
                                            (DateTimeValue.HasValue ? 1 : 0) +
                                            (TimeSpanValue.HasValue ? 1 : 0));

        public override bool Validate()
        {
            // Creates Errors if it is missing and clears it, so a repeated call starts over
            // instead of keeping old entries or failing on a key that already exists.
            if (Errors == null) Errors = new Dictionary<string, string>();
            Errors.Clear();

            if (ApplicationIdentifier == Guid.Empty)
                Errors.Add(nameof(ApplicationIdentifier), "Value must be specified");

            // Side effect: a null CategoryKey is replaced with an empty string, which is accepted.
            // Only a key longer than 128 characters fails.
            if (CategoryKey == null)
                CategoryKey = string.Empty;
            if (CategoryKey.Length > 128)
                Errors.Add(nameof(CategoryKey), "Value must be 0-128 characters");

            if (string.IsNullOrEmpty(SettingKey))
                Errors.Add(nameof(SettingKey), "Value must be specified");
            // An empty key and an over-long key cannot both occur, so SettingKey gets at most one
            // error.
            if (SettingKey != null && SettingKey.Length > 255)
                Errors.Add(nameof(SettingKey), "Value must be 1-255 characters");

            // With BoolValue true and IntValue 3 the count is 2 and validation fails; a command
            // with no value set passes.
            if (ValueCount > 1)
                Errors.Add("Value", $"You may only set one of the values: {nameof(BoolValue)}, {nameof(IntValue)}, {nameof(StringValue)}, {nameof(DateTimeValue)} or {nameof(TimeSpanValue)}");

            return !Errors.Any();
        }

        public override string ToString()
        {
            // For IntValue 42 under category C and key K this gives "C:K:Integer : 42".
            return $"{CategoryKey}:{SettingKey}:{SettingType} : {ValueString}";
        }
    }
}
