/*
 * EF entity in the Platform schema for an installed application, keyed by a Guid that the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Application
    {
        public string Version { get; set; }

        public string XapName { get; set; }

        public string ModuleName { get; set; }

        public string ModuleType { get; set; }

        /// <summary>
        /// Per the IDataLinkPlugin documentation, this is the folder that the application's
        /// data-link plugin is loaded from.
        /// </summary>
        public string? DataLinkPluginFolder { get; set; }

        public string? Description { get; set; }

        public bool IsActive { get; set; }

        public string? WarmUpRelativeUrlList { get; set; }

        /// <summary>
        /// The database does not generate this key, so each new Application must have its
        /// identifier set before it is saved.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid ApplicationIdentifier { get; set; }
    }
}
