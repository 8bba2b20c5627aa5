/*
 * Pairs one integration kind number with one module kind number under a Guid key in the Platform
 * schema; the model sets no uniqueness on the pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class IntegrationModuleMapping : IAuditedGuidEntity
    {

        public Guid Id { get; set; }

        public int IntegrationKind { get; set; }

        public int ModuleKind { get; set; }
    }
}
