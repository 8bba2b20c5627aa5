/*
 * Validates a full application-setting definition before it is added or updated. After the base
 * checks, it confirms that a non-empty DefaultValue parses as the declared SettingType, and that
 * the chosen ConstraintType has the specification it needs and a SettingType it allows. The typed
 * constructors pick the value's type at compile time, forward the value to the base constructor,
 * and then store the description. Validate records each problem in Errors, keyed by the property
 * name involved. It returns true only when Errors ends up empty, so callers read Errors for the
 * reasons.
 */
using System;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
    [DataContract]
    public class ApplicationSettingAddOrUpdateCommand : ApplicationSettingCommonParts
    {
        /// <summary>
        /// Parameterless constructor, so the command can be built with an object initializer or
        /// filled in member by member.
        /// </summary>
        public ApplicationSettingAddOrUpdateCommand()
        { }

        /// <summary>
        /// The compiler picks the overload from the value's static type: true picks this one, 5 the
        /// int one and a string literal the string one. Each overload forwards the value with a
        /// null final argument to the base constructor and only then sets Description, which is
        /// null when omitted.
        /// </summary>
        public ApplicationSettingAddOrUpdateCommand(Guid applicationIdentifier, string categoryKey, string settingKey, bool boolValue, string description = null) : base(applicationIdentifier, categoryKey, settingKey, boolValue, null)
        {
            Description = description;
        }

        public ApplicationSettingAddOrUpdateCommand(Guid applicationIdentifier, string categoryKey, string settingKey, int intValue, string description = null) : base(applicationIdentifier, categoryKey, settingKey, intValue, null)
        {
            Description = description;
        }

        public ApplicationSettingAddOrUpdateCommand(Guid applicationIdentifier, string categoryKey, string settingKey, string stringValue, string description = null) : base(applicationIdentifier, categoryKey, settingKey, stringValue, null)
        {
            Description = description;
        }

        public ApplicationSettingAddOrUpdateCommand(Guid applicationIdentifier, string categoryKey, string settingKey, DateTime dateTimeValue, string description = null) : base(applicationIdentifier, categoryKey, settingKey, dateTimeValue, null)
        {
            Description = description;
        }

        public ApplicationSettingAddOrUpdateCommand(Guid applicationIdentifier, string categoryKey, string settingKey, TimeSpan timeSpanValue, string description = null) : base(applicationIdentifier, categoryKey, settingKey, timeSpanValue, null)
        {
            Description = description;
        }

        /// <summary>
        /// Serialized with the command, but Validate never reads it, so any value passes
        /// validation.
        /// </summary>
        [DataMember]
        public bool ProtectValue { get; set; }
        

        public override bool Validate()
        {
            // The base checks run first, and their return value is not used. The outcome rests
            // only on what Errors holds when this method ends.
            base.Validate();

            // A null or empty DefaultValue skips the parse check entirely. Only success or failure
            // matters here; the parsed values are discarded.
            if (!string.IsNullOrEmpty(DefaultValue))
            {
                var parseError = false;
                // String, or any type without a case here, leaves parseError false, so any text is
                // an acceptable default for a String setting.
                switch (SettingType)
                {
                    case ApplicationSettingTypeEnum.Boolean:
                        // bool.TryParse accepts "true" or "FALSE" in any letter case, but "1" or
                        // "yes" fail and add an error.
                        parseError = !bool.TryParse(DefaultValue, out _);
                        break;
                    case ApplicationSettingTypeEnum.Integer:
                        // Parsed with the invariant culture and an optional sign, so "-42" passes
                        // while "1,000" or "4.5" fail whatever the server culture is.
                        parseError = !int.TryParse(DefaultValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
                        break;
                    case ApplicationSettingTypeEnum.DateTime:
                        // Uses the invariant culture with AssumeUniversal, so a value written
                        // without an offset is read as UTC; only whether it parses is kept.
                        parseError = !DateTime.TryParse(DefaultValue, CultureInfo.InvariantCulture,
                            DateTimeStyles.AssumeUniversal, out _);
                        break;
                    case ApplicationSettingTypeEnum.TimeSpan:
                        // Uses the current culture with no style options: "01:30:00" passes, while
                        // plain text such as "abc" fails.
                        parseError = !TimeSpan.TryParse(DefaultValue, out _);
                        break;
                }

                // Adds one error under the DefaultValue key, naming the SettingType the text
                // failed to parse as.
                if (parseError)
                    Errors.Add(nameof(DefaultValue), $"The default value cannot be parsed into a {SettingType}");
            }

            // ConstraintType decides which specification must be present and which SettingType is
            // allowed. A constraint type with no case here adds no error.
            switch (ConstraintType)
            {
                case ApplicationSettingConstraintTypeEnum.Enum:
                    // Enum needs at least two entries, so a null or one-entry list fails. This
                    // case makes no SettingType check.
                    if (EnumConstraintSpecification == null || EnumConstraintSpecification.Count < 2)
                        Errors.Add(nameof(EnumConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.Enum} requires at least two entries in the {nameof(EnumConstraintSpecification)}.");
                break;

                case ApplicationSettingConstraintTypeEnum.Ranges:
                    // Ranges needs at least one entry, and its type check rejects only Boolean. A
                    // missing list together with a Boolean type therefore yields two errors under
                    // different keys.
                    if (RangesConstraintSpecification == null || RangesConstraintSpecification.Count < 1)
                        Errors.Add(nameof(RangesConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.Ranges} requires at least one entry in the {nameof(RangesConstraintSpecification)}.");
                    if (SettingType == ApplicationSettingTypeEnum.Boolean)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.Ranges} requires that {nameof(SettingType)} in ({ApplicationSettingTypeEnum.Integer}, {ApplicationSettingTypeEnum.DateTime}, {ApplicationSettingTypeEnum.TimeSpan}.");
                break;

                case ApplicationSettingConstraintTypeEnum.RegExp:
                    if (RegExpConstraintSpecification == null)
                        Errors.Add(nameof(RegExpConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.RegExp} requires the {nameof(RegExpConstraintSpecification)} to be set.");
                    // RegExp needs a non-null specification and a String setting; both errors can
                    // be recorded in the same call.
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.RegExp} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                // EmailAddress, CallId, HostNameList and the three category link types carry no
                // specification here, so their only rule is that SettingType is String.
                case ApplicationSettingConstraintTypeEnum.EmailAddress:
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.EmailAddress} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.CallId:
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.CallId} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.NonExistingCallId:
                    // Adds an error when SettingType matches neither entry. For DateTime both
                    // comparisons are true, so All returns true and the error is added. String or
                    // Integer makes one comparison false and passes.
                    if (new[] { ApplicationSettingTypeEnum.String, ApplicationSettingTypeEnum.Integer }.All(t => t != SettingType))
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.NonExistingCallId} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String} or {ApplicationSettingTypeEnum.Integer}.");
                break;

                case ApplicationSettingConstraintTypeEnum.HostNameList:
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.HostNameList} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.ObjectArray:
                    // A null specification yields only the "must be set" error. Otherwise
                    // ObjectType and LinkTextFormat must be non-empty and MaxLength at least 1, so
                    // MaxLength 0 fails and 1 passes.
                    if (ObjectArrayConstraintSpecification == null)
                        Errors.Add(nameof(ObjectArrayConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.ObjectArray} requires the {nameof(ObjectArrayConstraintSpecification)} to be set.");
                    else
                    {
                        if (string.IsNullOrEmpty(ObjectArrayConstraintSpecification.ObjectType))
                            Errors.Add(nameof(ObjectArrayConstraintSpecification),
                                $"{nameof(ObjectArrayConstraintSpecification)}.{nameof(ObjectArrayConstraintSpecification.ObjectType)} must be set.");
                        if (ObjectArrayConstraintSpecification.MaxLength < 1)
                            Errors.Add(nameof(ObjectArrayConstraintSpecification),
                                $"{nameof(ObjectArrayConstraintSpecification)}.{nameof(ObjectArrayConstraintSpecification.MaxLength)} must be > 0.");
                        if (string.IsNullOrEmpty(ObjectArrayConstraintSpecification.LinkTextFormat))
                            Errors.Add(nameof(ObjectArrayConstraintSpecification),
                                $"{nameof(ObjectArrayConstraintSpecification)}.{nameof(ObjectArrayConstraintSpecification.LinkTextFormat)} must be set.");
                    }
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.ObjectArray} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.StringArray:
                    // A null specification skips the StringName check; a present one needs a
                    // non-empty StringName.
                    if (StringArrayConstraintSpecification == null)
                        Errors.Add(nameof(StringArrayConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.StringArray} requires the {nameof(StringArrayConstraintSpecification)} to be set.");
                    else if (string.IsNullOrEmpty(StringArrayConstraintSpecification.StringName))
                        Errors.Add(nameof(StringArrayConstraintSpecification),
                            $"{nameof(StringArrayConstraintSpecification)}.{nameof(StringArrayConstraintSpecification.StringName)} must be set.");
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.StringArray} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.JsonStringArray:
                    if (JsonStringArrayConstraintSpecification == null)
                        Errors.Add(nameof(JsonStringArrayConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.JsonStringArray} requires the {nameof(JsonStringArrayConstraintSpecification)} to be set.");
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.JsonStringArray} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.Multiline:
                    // Multiline needs a specification whose NumberOfLines is at least 2: 1 is
                    // rejected and 2 is accepted.
                    if (MultilineConstraintSpecification == null)
                        Errors.Add(nameof(MultilineConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.Multiline} requires the {nameof(MultilineConstraintSpecification)} to be set.");
                    else if (MultilineConstraintSpecification.NumberOfLines < 2)
                        Errors.Add(nameof(MultilineConstraintSpecification),
                            $"{nameof(MultilineConstraintSpecification)} requires NumberOfLines > 1.");
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.Multiline} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.CheckBoxArray:
                    // A null or empty list fails first. Only a non-empty list is scanned for null
                    // or empty items, so ["A", ""] fails on its second entry.
                    if (CheckBoxArrayConstraintSpecification == null || CheckBoxArrayConstraintSpecification.Any() == false)
                        Errors.Add(nameof(CheckBoxArrayConstraintSpecification),
                            $"{nameof(ConstraintType)} {ApplicationSettingConstraintTypeEnum.CheckBoxArray} requires the {nameof(CheckBoxArrayConstraintSpecification)} to be set.");
                    else if (CheckBoxArrayConstraintSpecification.Any(item => string.IsNullOrEmpty(item)))
                        Errors.Add(nameof(CheckBoxArrayConstraintSpecification),
                            $"ConstraintType {ApplicationSettingConstraintTypeEnum.CheckBoxArray} requires the {nameof(CheckBoxArrayConstraintSpecification)} to contain strings of length > 0.");
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.CheckBoxArray} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.CategoryExpanderLink:
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.CategoryExpanderLink} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.CategoryPageLink:
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.CategoryPageLink} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;

                case ApplicationSettingConstraintTypeEnum.CategoryPopupLink:
                    if (SettingType != ApplicationSettingTypeEnum.String)
                        Errors.Add(nameof(ConstraintType), $"{ApplicationSettingConstraintTypeEnum.CategoryPopupLink} requires that {nameof(SettingType)}={ApplicationSettingTypeEnum.String}.");
                break;
            }

            // True only when Errors holds no entries after all the checks above.
            return !Errors.Any();
        }
    }
}
