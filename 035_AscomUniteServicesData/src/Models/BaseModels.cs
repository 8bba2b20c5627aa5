/*
 * Declares two identifier contracts for entities: one exposes a read-write int Id and the other a
 * read-write Guid Id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Models {
    public interface IAuditedEntity
    {
        int Id { get; set; }
    }

    public interface IAuditedGuidEntity
    {
        Guid Id { get; set; }
    }
}
