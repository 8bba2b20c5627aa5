/*
 * Template form of EhrMapping, but keyed by a database-generated integer. It ties an element
 * template to optional message field and translation table templates within an integration
 * template, with the same static, prefix, postfix and length settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrMappingTemplate : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public int? DataType { get; set; }

        public bool IsActive { get; set; }

        public string PreProcessElement { get; set; }

        public string PreProcessTable { get; set; }

        public string MessageSegment { get; set; }

        public virtual EhrIntegrationTemplate EhrIntegrationTemplate { get; set; }

        public virtual EhrMessageFieldTemplate EhrMessageFieldTemplate { get; set; }

        public virtual EhrTranslationTableTemplate EhrTranslationTableTemplate { get; set; }

        public virtual EhrElementTemplate EhrElementTemplate { get; set; }

        /// <summary>
        /// Nullable Guid whose name matches the EhrTranslationTableTemplate navigation, so that
        /// link is optional.
        /// </summary>
        public Guid? EhrTranslationTableTemplateId { get; set; }

        public string StaticValue { get; set; }

        public int? MaxLength { get; set; }

        public string Prefix { get; set; }

        public string Postfix { get; set; }

        public bool IsStatic { get; set; }

        /// <summary>
        /// Non-nullable Guid whose name matches the EhrElementTemplate navigation, so every mapping
        /// template needs an element template.
        /// </summary>
        public Guid EhrElementTemplateId { get; set; }

        public Guid? MessageFieldTemplateId { get; set; }
    }
}
