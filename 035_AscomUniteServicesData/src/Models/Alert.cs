/*
 * Describes one stored alert: its subject and body text, optional category, color, priority,
 * indication and response option, repetition and timing values, a required recipients string, a
 * send status and the deliveries that belong to it. Deliveries is a get-only set created with the
 * object, so it is never null and callers add to it rather than replace it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models;

[Schema("Platform")]
public class Alert : IAuditedEntity
{
    /// <summary>
    /// Gets or sets database id.
    /// </summary>
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int Id { get; set; }

    /// <summary>
    /// Row version paired with a concurrency check, so Entity Framework rejects an update when the
    /// row changed since it was read.
    /// </summary>
    [ConcurrencyCheck]
    [Timestamp]
    public byte[] Timestamp { get; set; }
    
    [MaxLength(1000)]
    public string Subject { get; set; }
    
    [MaxLength(5000)]
    public string Body { get; set; }
    
    public string Application { get; set; }
    
    public AlertCategory? Category { get; set; }
    
    public AlertColor? Color { get; set; }

    public AlertPriority? Priority { get; set; }

    public AlertIndication? Indication { get; set; }

    public int RepetitionsMaxNumber { get; set; }

    public int RepetitionsIntervalTime { get; set; }

    public AlertResponseOption? ResponseOption { get; set; }

    public DateTime SendTimeUtc { get; set; }

    public int TimeToLive { get; set; }

    public int RetainTime { get; set; }

    [Required]
    public string Recipients { get; set; }

    public AlertSendStatus SendStatus { get; set; }

    [Index]
    public long UspId { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether UseExtendedRedirectionReporting.
    /// </summary>
    public bool UseExtendedRedirectionReporting { get; set; }
    
    [Index]
    [MaxLength(19)]
    public string LogId { get; set; }
    
    public AlertAction Action { get; set; }

    public ICollection<AlertDelivery> Deliveries { get; } = new HashSet<AlertDelivery>();
}
