/*
 * Converts settings, which can nest group settings, between models and contracts, and checks that
 * a value fits the setting's kind. Convert recurses through group settings. Populate rebuilds a
 * model from a contract, merging enum options from the stored setting in the Entity Framework
 * context and recreating the group list. PopulateValue only updates values on an existing tree.
 * Both write paths validate through AssertValidValue, which throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class SettingConverter
    {
        public static SettingDataContract Convert(this Setting item)
        {
            var settingDataContract = new SettingDataContract
            {
                Id = item.Id,
                Value = item.Value,
                DefaultValue = item.DefaultValue,
                DisplayName = item.DisplayName,
                Kind = (SettingKindDataContract)item.SettingKind,
                EnumOptions = item.EnumOptions?.ToDictionary(a => a.Key, a => a.Value),
                GroupSettings = new List<SettingDataContract>()
            };

            if (item.GroupSettings != null)
            {
                foreach (var setting in item.GroupSettings)
                {
                    settingDataContract.GroupSettings.Add(Convert(setting));
                }
            }

            return settingDataContract;
        }

        public static void Populate(this Setting target, SettingDataContract source, Context context, bool preserveValue = false)
        {
            // With preserveValue, the target keeps the Value it already has; every other field is
            // overwritten.
            if (!preserveValue)
            {
                target.Value = source.Value;
            }

            target.Id = source.Id;
            target.DefaultValue = source.DefaultValue;
            target.DisplayName = source.DisplayName;
            target.SettingKind = (SettingKindEnum)source.Kind;

            // Loads the stored setting with the same Id and reuses its option list, so merged
            // options land in that collection. SingleOrDefault throws if several stored settings
            // share the Id.
            var existingSetting = context.Settings.Include(a => a.EnumOptions).SingleOrDefault(s => s.Id == source.Id);
            target.EnumOptions = existingSetting?.EnumOptions ?? new List<SettingEnumOption>();

            if (source.EnumOptions != null)
            {
                foreach (var option in source.EnumOptions)
                {
                    // Options are matched by Key. For example, stored keys {1,2} and incoming keys
                    // {2,3} update the value of 2, add 3 and keep 1, because options absent from
                    // the contract are never removed.
                    if (target.EnumOptions.All(o => o.Key != option.Key))
                    {
                        target.EnumOptions.Add(new SettingEnumOption { Key = option.Key, Value = option.Value });
                    }
                    else
                    {
                        target.EnumOptions.Single(o => o.Key == option.Key).Value = option.Value;
                    }
                }
            }

            var previousGroupSettings = target.GroupSettings;
            target.GroupSettings = new List<Setting>();

            // Validation runs after the options are merged and before the children are built, so
            // an enum value is checked against the merged options.
            AssertValidValue(target);

            if (source.GroupSettings != null)
            {
                foreach (var s in source.GroupSettings)
                {
                    var previous = previousGroupSettings?.FirstOrDefault(a => a.Id == s.Id);
                    // Each child starts with the previous child's value. preserveValue is passed
                    // on only when such a child existed, so a new child takes the contract's
                    // value.
                    var setting = new Setting { Value = previous?.Value };

                    setting.Populate(s, context, preserveValue && previous != null);

                    target.GroupSettings.Add(setting);
                }
            }
        }

        /// <summary>
        /// Updates values only, recursively, matching existing children by Id. It validates before
        /// writing, so an invalid value throws before this setting changes, but a failing child
        /// leaves its parent already updated.
        /// </summary>
        public static void PopulateValue(this Setting target, SettingDataContract source)
        {
            AssertValidValue(target, source.Value);

            target.Value = source.Value;

            if (target.GroupSettings != null)
            {
                foreach (var setting in target.GroupSettings)
                {
                    var s = source.GroupSettings.FirstOrDefault(a => a.Id == setting.Id);

                    if (s != null)
                    {
                        setting.PopulateValue(s);
                    }
                }
            }
        }

        public static void AssertValidValue(this Setting setting)
        {
            AssertValidValue(setting, setting.Value);
        }

        /// <summary>
        /// Enum settings need options, and both the input and DefaultValue must parse as integers
        /// that are existing option keys; for example, options {0,1} with input "2" throws. Int
        /// settings only need an integer input. Other kinds are not checked.
        /// </summary>
        public static void AssertValidValue(this Setting setting, string inputValue)
        {
            if (setting.SettingKind == SettingKindEnum.Enum)
            {
                if (setting.EnumOptions == null)
                {
                    throw new InvalidOperationException("Enum settings must have enum options");
                }

                if (!int.TryParse(inputValue, out var value))
                {
                    throw new InvalidOperationException("Enum settings must have integer values");
                }

                if (!setting.EnumOptions.Any(a => a.Key == value))
                {
                    throw new InvalidOperationException("Enum value must be a key in the enum values");
                }

                if (!int.TryParse(setting.DefaultValue, out var defaultValue))
                {
                    throw new InvalidOperationException("Enum settings must have integer default values");
                }

                if (!setting.EnumOptions.Any(a => a.Key == defaultValue))
                {
                    throw new InvalidOperationException("Enum default value must be a key in the enum values");
                }
            }

            if (setting.SettingKind == SettingKindEnum.Int && !int.TryParse(inputValue, out _))
            {
                throw new InvalidOperationException("Integer settings must have integer values");
            }
        }
    }
}
