/*
 * Records one delivery of an alert: the target user, group or device address, the delivery and
 * response times with their statuses, and redirection details. Delivery and response values are
 * nullable, so a row can be stored before either is known.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models;

[Schema("Platform")]
public class AlertDelivery : IDoNotAuditedEntity
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int Id { get; set; }

    /// <summary>
    /// Row version checked on update, so a concurrent change to the same delivery makes the save
    /// fail instead of overwriting it.
    /// </summary>
    [ConcurrencyCheck]
    [Timestamp]
    public byte[] Timestamp { get; set; }

    [MaxLength(100)]
    public string CallId { get; set; }

    public int? UserId { get; set; }

    public int? GroupId { get; set; }

    public DateTime? DeliveredTimeUtc { get; set; }

    public AlertDeliveryStatus? DeliveredStatus { get; set; }

    public DateTime? ResponseTimeUtc { get; set; }

    public AlertResponseStatus? ResponseStatus { get; set; }

    public string SubAddress { get; set; }

    public string Ip { get; set; }
    
    public string Service { get; set; }

    public int? RedirectedFrom { get; set; }

    public bool IsUserMainDeviceAddress { get; set; }

    /// <summary>
    /// Gets or sets a reference to device address id.
    /// </summary>
    public int? DeviceAddressId { get; set; }
    
    public bool HasBeenRedirected { get; set; }
}
