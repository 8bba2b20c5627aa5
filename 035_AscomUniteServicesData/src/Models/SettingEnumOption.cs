/*
 * Entity Framework entity for one option of an enum-typed setting, made of an integer Key and its
 * text Value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Connect")]
    public class SettingEnumOption : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Key is an ordinary column; the primary key is Id.
        /// </summary>
        public int Key { get; set; }
    }
}
