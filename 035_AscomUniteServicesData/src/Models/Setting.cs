/*
 * Entity Framework entity for a named setting with value, default and validation strings and a
 * kind. It also holds its enum options and nested group settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Connect")]
    public class Setting : IAuditedGuidEntity
    {
        /// <summary>
        /// DatabaseGeneratedOption.None means the application must assign the Guid before adding
        /// the setting.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public string PropertyName { get; set; }

        public int Type { get; set; }

        public string DefaultValueStr { get; set; }

        public string ValidationStr { get; set; }

        public string DefaultValue { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Self-referencing: a setting can hold other Setting rows as its group settings.
        /// </summary>
        public virtual ICollection<Setting> GroupSettings { get; set; } = new HashSet<Setting>();

        public string Value { get; set; }

        public virtual ICollection<SettingEnumOption> EnumOptions { get; set; } = new HashSet<SettingEnumOption>();

        public SettingKindEnum SettingKind { get; set; }
    }
}
