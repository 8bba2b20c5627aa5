/*
 * Forms a tree of setting categories for one application: each category points to an optional
 * parent, keeps its children and holds the settings filed under it. The two parts of IX_AppAndKey
 * make the pair of application identifier and category key unique, so a key can repeat across
 * applications but not within one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models;

[Schema("Platform")]
public class ApplicationSettingCategory : IAuditedEntity
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    public int Id { get; set; }

    [ForeignKey("Application")]

    [Index("IX_AppAndKey", 1, IsUnique = true)]
    public Guid ApplicationIdentifier { get; set; }

    /// <summary>
    /// Second column of the unique index, capped at 128 characters (256 / 2).
    /// </summary>
    [Index("IX_AppAndKey", 2, IsUnique = true)]

    [Required]
    [MaxLength(256 / 2)]
    public string CategoryKey { get; set; }

    public enum CategoryLevelEnum
    {
        MenuLevel1 = 1,
        MenuLevel2 = 2,
        MenuLevel3 = 3,
        MenuLevel4 = 4,
        MenuLevel5 = 5,
        MenuLevel6 = 6,
        Page = 10,
        Section = 11,
        Object = 20,
        GroupSetting = 30
    }
        
    public CategoryLevelEnum Level { get; set; }
    public bool Hidden { get; set; }
    public int SortOrder { get; set; }
    public string Header { get; set; }
    public string Description { get; set; }
    public string Visibility { get; set; }

    [Required]
    public virtual Application Application { get; set; }

    public virtual ICollection<ApplicationSetting> Settings { get; set; }

    /// <summary>
    /// Null marks a category with no parent, the root of a tree.
    /// </summary>
    public int? ParentId { get; set; }
    
    public virtual ApplicationSettingCategory Parent { get; set; }
    
    private readonly ICollection<ApplicationSettingCategory> children = new HashSet<ApplicationSettingCategory>();

    public virtual ICollection<ApplicationSettingCategory> Children => this.children;
}
