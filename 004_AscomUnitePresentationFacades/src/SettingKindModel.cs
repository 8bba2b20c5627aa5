namespace Ascom.Unite.Presentation.Facades
{
  /// <summary>
  /// Describes how a <see cref="SettingModel"/>'s <see cref="SettingModel.Value"/> 
  /// property should be interpreted.
  /// <para/>
  /// The values also should clarify what UI control to use to edit the setting value.
  /// </summary>
  public enum SettingKindModel
  {
    /// <summary>
    /// The <see cref="SettingModel.Value"/> is any string. 
    /// Use single line text editor control.
    /// </summary>
    String,

    /// <summary>
    /// The <see cref="SettingModel.Value"/> is any valid 'Int32' value. 
    /// Use single line text editor control for editing
    /// </summary>
    Int,

    /// <summary>
    /// The <see cref="SettingModel.Value"/> is any valid value from the same enum as described in <see cref="SettingModel.ValueType"/>.
    /// </summary>
    Enum,

    /// <summary>
    /// This is a Group container and <see cref="SettingModel.Value"/> is unused. 
    /// The children are WPF settings with their setting value properties 
    /// encapsulating the <see cref="SettingModel.Setting"/>.Val field accordingly.
    /// </summary>
    Group,

    /// <summary>
    /// This is a readonly field and should be displayed to the user and not be editable
    /// </summary>
    Readonly,

    /// <summary>
    /// The <see cref="SettingModel.Value"/> is any string. 
    /// Use single line password editor control.
    /// </summary>
    Password,
    /// <summary>
    /// Names callers use: Attribute has no data-contract counterpart; a Type setting is
    /// an Enum one and a Value setting a Readonly one.
    /// </summary>
    Attribute,
    Type = Enum,
    Value = Readonly
  }
}
