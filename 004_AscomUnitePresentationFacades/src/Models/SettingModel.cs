/*
 * Represents one editable setting, or a group of nested settings, for binding. Most setters notify
 * only on an actual change. Value also sets IsDirty to true, so edits stay detectable until a
 * caller resets IsDirty. DisplayValue derives text from Value and EnumOptions when Kind is Enum.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;

using Ascom.Unite.UtilityLibrary.Extensions;

#endregion Using Directives

namespace Ascom.Unite.Presentation.Facades.Models
{
  public class SettingModel : NotificationModel
  {
    #region Private Fields

    private System.Guid id;

    private string displayName;

    private SettingKindModel kind;

    /// <summary>
    /// int is boxed enums
    /// string is enum name
    /// </summary>
    private Dictionary<int, string> enumOptions;

    private string defaultValue;

    private string settingValue;

    private bool isDirty;

    /// <summary>
    /// Collection of settings that belongs to this setting if this setting is a group.
    /// </summary>
    private ObservableCollection<SettingModel> groupSettings;

    #endregion Private Fields

    #region Public Properties

    public System.Guid Id
    {
      get
      {
        return this.id;
      }

      set
      {
        if (this.id != value)
        {
          this.id = value;
          this.OnPropertyChanged(() => this.Id);
        }
      }
    }

    public string DisplayName
    {
      get
      {
        return this.displayName;
      }

      set
      {
        if (this.displayName != value)
        {
          this.displayName = value;
          this.OnPropertyChanged(() => this.DisplayName);
        }
      }
    }

    /// <summary>
    /// DisplayValue raises no notification of its own, so bindings show a new result only when they
    /// read it again.
    /// </summary>
    public string DisplayValue
    {
      get
      {
        // For the Enum kind, Value holds the integer key as text: Value "2" with options {2:
        // "High"} yields "High". A null or unparsable Value leaves i at 0, so key 0 is looked up.
        // A key missing from EnumOptions makes the indexer throw KeyNotFoundException.
        if (this.kind == SettingKindModel.Enum && this.EnumOptions != null)
        {
          int.TryParse(this.Value, out int i);
          return this.EnumOptions[i];
        }

        return this.Value;
      }
    }

    public SettingKindModel Kind
    {
      get
      {
        return this.kind;
      }

      set
      {
        if (this.kind != value)
        {
          this.kind = value;
          this.OnPropertyChanged(() => this.Kind);
        }
      }
    }

    /// <summary>
    /// int is boxed enums
    /// string is enum name
    /// </summary>
    public Dictionary<int, string> EnumOptions
    {
      get
      {
        return this.enumOptions;
      }

      set
      {
        // Compares references, so a new dictionary with the same contents still notifies, while
        // editing the current dictionary in place does not.
        if (!ReferenceEquals(this.enumOptions, value))
        {
          this.enumOptions = value;
          this.OnPropertyChanged(() => this.EnumOptions);
        }
      }
    }

    public string DefaultValue
    {
      get
      {
        return this.defaultValue;
      }

      set
      {
        if (this.defaultValue != value)
        {
          this.defaultValue = value;
          this.OnPropertyChanged(() => this.DefaultValue);
        }
      }
    }

    public string Value
    {
      get
      {
        return this.settingValue;
      }

      set
      {
        if (this.settingValue != value)
        {
          this.settingValue = value;
          this.OnPropertyChanged(() => this.Value);
          // Runs after the Value notification and only for a real change; reassigning the same
          // string leaves IsDirty as it was.
          this.IsDirty = true;
        }
      }
    }

    public bool IsDirty
    {
      get
      {
        return this.isDirty;
      }

      set
      {
        // Has no equality check, so every assignment notifies, even when the value is unchanged.
        this.isDirty = value;
        this.OnPropertyChanged(() => this.IsDirty);
      }
    }

    public ObservableCollection<SettingModel> GroupSettings
    {
      get
      {
        return this.groupSettings;
      }

      set
      {
        // The current collection, if any, is cleared and refilled before the reference is replaced. A
        // null value throws here when a current collection exists.
        if (Equals(value, this.groupSettings))
        {
          return;
        }

        if (this.groupSettings != null)
        {
          this.groupSettings.Clear();
          // Because the old instance is refilled before it is replaced, anything still bound to it
          // also receives the new items.
          value.ForEach(s => this.groupSettings.Add(s));
        }

        this.groupSettings = value;
        this.OnPropertyChanged(() => this.GroupSettings);
      }
    }

    #endregion Public Properties
  }
}
