/*
 * EF entity in the Platform schema for one setting of an application. It holds the setting key,
 * category, display and help data, a constraint type and specification, visibility strings, and a
 * value spread over typed nullable columns for bool, int, DateTime, TimeSpan and string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ApplicationSetting : IAuditedEntity
    {
        public bool Hidden { get; set; }

        public int SortOrder { get; set; }

        public string HelpText { get; set; }

        public string DefaultValue { get; set; }

        public int ConstraintType { get; set; }

        public string ConstraintSpecification { get; set; }

        public virtual ApplicationSettingCategory Category { get; set; }

        /// <summary>
        /// Required and at most 128 characters; EF validation rejects a null or longer value on
        /// SaveChanges.
        /// </summary>
        [Required]
        [MaxLength(128)]
        public string CategoryKey { get; set; }

        public bool ReadOnly { get; set; }

        public string PreviousValue { get; set; }

        public bool Advanced { get; set; }

        public string Visibilities { get; set; }

        public string No_Visibilities { get; set; }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public virtual MessagingGroup MessagingGroup { get; set; }

        public string GroupHeader { get; set; }

        public virtual Application Application { get; set; }

        public Guid ApplicationIdentifier { get; set; }

        /// <summary>
        /// There is one nullable column per value type; which one holds a given setting's value is
        /// not decided in this class.
        /// </summary>
        public bool? BoolValue { get; set; }

        public DateTime? DateTimeValue { get; set; }

        public string Description { get; set; }

        public int? IntValue { get; set; }

        public string SettingKey { get; set; }

        public string StringValue { get; set; }

        public TimeSpan? TimeSpanValue { get; set; }
    }
}
