/*
 * Holds preset values for building an alert, owned by an organization. Most fields have a Locked
 * flag beside them, and the enum-valued ones also have a string ending in List. The class itself
 * has no logic that applies these flags or lists. Unlike Alert, Recipients is optional here, and
 * the location and sender settings exist only on the template.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models;

[Schema("Platform")]
public class AlertTemplate : IAuditedEntity
{
    /// <summary>
    /// Gets or sets database id.
    /// </summary>
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int Id { get; set; }

    [ConcurrencyCheck]
    [Timestamp]
    public byte[] Timestamp { get; set; }
    
    /// <summary>
    /// Virtual so Entity Framework can load the owning organization lazily through a proxy; there
    /// is no separate foreign key property here.
    /// </summary>
    public virtual Organization Organization { get; set; }

    /// <summary>
    /// Indexed for lookup by name but not unique, so two templates may share a name.
    /// </summary>
    [MaxLength(100)]
    [Index]
    public string Name { get; set; }
    
    [MaxLength(1000)]
    public string Subject { get; set; }
    
    public bool SubjectLocked { get; set; }
    
    [MaxLength(5000)]
    public string Body { get; set; }

    public bool BodyLocked { get; set; }

    public AlertCategory? Category { get; set; }

    public string CategoryList { get; set; }

    public bool CategoryLocked { get; set; }

    public AlertColor? Color { get; set; }

    public string ColorList { get; set; }

    public bool ColorLocked { get; set; }

    public AlertIndication? Indication { get; set; }

    public string IndicationList { get; set; }

    public bool IndicationLocked { get; set; }

    public AlertPriority? Priority { get; set; }

    public string PriorityList { get; set; }

    public bool PriorityLocked { get; set; }

    public int RepetitionsMaxNumber { get; set; }

    public bool RepetitionsMaxNumberLocked { get; set; }

    public int RepetitionsIntervalTime { get; set; }

    public bool RepetitionsIntervalTimeLocked { get; set; }

    public AlertResponseOption? ResponseOption { get; set; }

    public string ResponseOptionList { get; set; }
    
    public bool ResponseOptionLocked { get; set; }

    public int TimeToLive { get; set; }

    public bool TimeToLiveLocked { get; set; }

    public int RetainTime { get; set; }

    public bool RetainTimeLocked { get; set; }

    public string Recipients { get; set; }

    public bool RecipientsLocked { get; set; }

    public bool IncludeLocation { get; set; }

    public string OrganizationWithOptionsList { get; set; }

    public string LocationFreeText { get; set; }

    public int? LocationId { get; set; }

    public string LocationWithOptionsList { get; set; }
    
    public bool LocationLocked { get; set; }

    public string LocationParentsToDisplayInAlert { get; set; }

    /// <summary>
    /// Nullable, unlike the other flags, so a template can leave this choice unset.
    /// </summary>
    public bool? IncludeSenderInAlert { get; set; }

    public bool IncludeSenderInAlertLocked { get; set; }

    /// <summary>
    /// Plain int with no Locked flag, so it is zero when never set.
    /// </summary>
    public int RequiredNumberOfAvailableRecipients { get; set; }
}
