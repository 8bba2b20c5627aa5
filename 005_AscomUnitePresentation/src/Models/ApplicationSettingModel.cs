/*
 * Holds one application setting for an editing UI: its typed value (bool, int, date, time span or
 * string), its constraint metadata, and the edit-time state that tracks changes and validation
 * errors. AutoMapper maps a stored setting contract into the model. AfterToMapping then fills
 * EditString and expands JSON string values into bindable lists. A second mapping folds EditString
 * and those lists back into typed values and JSON when the add-or-update command is built.
 * HookUpValidation must run after the lists are filled, because it subscribes only the items
 * present then; each later property change runs ValidatePropertyAsync, which compares against
 * DbValue to set IsChanged and records errors per property. ValidateAsync runs the same checks
 * with network lookups enabled, and Dispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml;
using System.Xml.Schema;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Ascom.Unite.Presentation.Controls.ChipControl;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using static Ascom.Unite.Services.Commands.Commands.ApplicationSettings.ApplicationSettingCommonParts;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries.Internal;
using Ascom.Unite.Services.Commands.QueryResults.Internal;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Models
{
    /// <summary>
    /// The setting's type is not stored. It is inferred from the nullable typed values: the first
    /// non-null one in the order bool, int, DateTime, TimeSpan decides it, and a model with none of
    /// them set counts as a string setting.
    /// </summary>
    public class ApplicationSettingModel : ValidationObject, IDisposable, IMapFrom<ApplicationSettingModel>, IHaveCustomMappings
    {
        /// <summary>
        /// Dictionary key under which every ObjectList item holds a reference back to its owning
        /// model. GetStringValue strips it before serializing and restores it afterwards. A stored
        /// object that already has a property of this name makes the Add in
        /// DeserializeStringValueIfNecessary throw.
        /// </summary>
        public const string SettingModelKey = "SettingModel";

        /// <summary>
        /// Upper bound for multiline text, checked in the MultilineStringConstraint validation:
        /// 16384 × 1024 = 16,777,216 characters.
        /// </summary>
        private const Int32 maxTextLength = 16384 * 1024;

        private Guid applicationIdentifier;
        /// <summary>
        /// Application identifier
        /// </summary>
        public Guid ApplicationIdentifier { get { return applicationIdentifier; } set { SetProperty(ref applicationIdentifier, value); } }

        private string categoryKey;
        /// <summary>
        /// Category key
        /// </summary>
        public string CategoryKey { get { return categoryKey; } set { SetProperty(ref categoryKey, value); } }

        private string settingKey;
        /// <summary>
        /// Setting key
        /// </summary>
        public string SettingKey { get { return settingKey; } set { SetProperty(ref settingKey, value); } }

        private bool? boolValue;
        /// <summary>
        /// bool value
        /// </summary>
        public bool? BoolValue { get { return boolValue; } set { SetProperty(ref boolValue, value); } }

        private int? intValue;
        /// <summary>
        /// int value
        /// </summary>
        public int? IntValue { get { return intValue; } set { SetProperty(ref intValue, value); } }

        private DateTime? dateTimeValue;
        /// <summary>
        /// DateTime value
        /// </summary>
        public DateTime? DateTimeValue { get { return dateTimeValue; } set { SetProperty(ref dateTimeValue, value); } }

        private TimeSpan? timeSpanValue;
        /// <summary>
        /// TimeSpan value
        /// </summary>
        public TimeSpan? TimeSpanValue { get { return timeSpanValue; } set { SetProperty(ref timeSpanValue, value); } }

        private string stringValue;
        /// <summary>
        /// string type, enum type value
        /// </summary>
        public string StringValue { get { return stringValue; } set { SetProperty(ref stringValue, value); } }

        private string description;
        /// <summary>
        /// User friendly title to describe the setting
        /// </summary>
        public string Description { get { return description; } set { SetProperty(ref description, value); } }

        private bool hidden;
        /// <summary>
        /// Is setting visible in UI
        /// </summary>
        public bool Hidden { get { return hidden; } set { SetProperty(ref hidden, value); } }

        private bool readOnly;
        /// <summary>
        /// Read only setting that doesn't save. In UI it is presented differently than a normal readonly setting.
        /// </summary>
        public bool ReadOnly { get { return readOnly; } set { SetProperty(ref readOnly, value); } }

        private int sortOrder;
        /// <summary>
        /// Sord order
        /// </summary>
        public int SortOrder { get { return sortOrder; } set { SetProperty(ref sortOrder, value); } }

        private string helpText;
        /// <summary>
        /// Help text will shown under the setting in UI
        /// </summary>
        public string HelpText { get { return helpText; } set { SetProperty(ref helpText, value); } }

        private string groupHeader;
        /// <summary>
        /// Group header text in UI
        /// </summary>
        public string GroupHeader { get { return groupHeader; } set { SetProperty(ref groupHeader, value); } }

        private string defaultValue;
        /// <summary>
        /// Default value
        /// </summary>
        public string DefaultValue { get { return defaultValue; } set { SetProperty(ref defaultValue, value); } }

        private string previousValue;
        /// <summary>
        /// Previous value, will be used if SetPreviousValue is called
        /// </summary>
        public string PreviousValue { get { return previousValue; } set { SetProperty(ref previousValue, value); } }

        private string editString;
        /// <summary>
        /// Edit string value, e.g. for entering/editing a numer as text
        /// </summary>
        public string EditString { get { return editString; } set { SetProperty(ref editString, value); } }

        /// <summary>
        /// Controls if the TextBox should be synthax highlighted, based on the settings MultilineType.
        /// </summary>
        public string SyntaxHighlighting
        {
            // Depends only on the multiline constraint's MultilineType. With no multiline
            // specification the null-conditional yields null, which falls to default and gives an
            // empty string.
            get
            {
                switch (multilineConstraintSpecification?.MultilineType)
                {
                    case ApplicationSettingMultilineTypeEnum.Xml:
                        return "XML";
                    case ApplicationSettingMultilineTypeEnum.Json:
                        return "Json";
                    default:
                        return string.Empty;
                }
            }
            set { } // Added to avoid warnings in Xaml.
        }

        private string obfuscatedValue;
        /// <summary>
        /// Obfuscate value, in the UI it is shown instead of the actual value, but in the EditString.
        /// </summary>
        public string ObfuscatedValue { get { return obfuscatedValue; } set { SetProperty(ref obfuscatedValue, value); } }

        /// <summary>
        /// Set by AfterToMapping once it has run for this instance and never cleared in this class,
        /// so a later mapping onto the same instance keeps the EditString and lists built the first
        /// time.
        /// </summary>
        private bool afterMapToDone;

        private bool advanced;
        /// <summary>
        /// Is the setting part of the advanced ApplicationSettings group?
        /// </summary>
        public bool Advanced { get { return advanced; } set { SetProperty(ref advanced, value); } }

        private string visibilities;
        /// <summary>
        /// Filter used by the group view model to make the settings visible/hidden.
        /// </summary>
        public string Visibilities { get { return visibilities; } set { SetProperty(ref visibilities, value); } }

        private string no_Visibilities;
        /// <summary>
        /// Filter used by the group view model to make the settings visible/hidden.
        /// </summary>
        public string No_Visibilities { get { return no_Visibilities; } set { SetProperty(ref no_Visibilities, value); } }

        private int? messagingGroup_id;
        /// <summary>
        /// Messaging group Id
        /// </summary>
        public int? MessagingGroup_Id { get { return messagingGroup_id; } set { SetProperty(ref messagingGroup_id, value); } }

        private int? integration_id;
        /// <summary>
        /// Integration Id
        /// </summary>
        public int? Integration_Id { get { return integration_id; } set { SetProperty(ref integration_id, value); } }

        /// <summary>
        /// Contains the collection of objects that this setting is holding.
        /// </summary>
        public List<ApplicationSettingModel> ObjectSpecification { get; set; }

        /// <summary>
        /// Mode of the chip control used to edit a JsonStringArray setting.
        /// </summary>
        public ChipControl.ModeType ChipControlMode { get; set; }

        /// <summary>
        /// The setter also announces IsEnabled, because that computed property reads this flag and
        /// has no field of its own to notify from.
        /// </summary>
        private bool isUserSetting;
        /// <summary>
        /// Gets or sets a value indicating whether Settings for this application has been specified by the current user and if they will overwrite the projects settings
        /// </summary>
        public bool IsUserSetting { get { return isUserSetting; } set { SetProperty(ref isUserSetting, value); OnPropertyChanged(nameof(IsEnabled)); } }

        /// <summary>
        /// Baseline for IsUserSetting, excluded from mapping. ValidatePropertyAsync sets
        /// IsUserSettingStatusChanged whenever IsUserSetting differs from it.
        /// </summary>
        public bool IsUserSettingInDb;

        private bool isUserSettingStatusChanged;
        /// <summary>
        /// Like IsChanged, this raises IsChangedChanged only when SetProperty reports a change, so
        /// assigning the same flag again does not notify listeners twice.
        /// </summary>
        public bool IsUserSettingStatusChanged { get { return isUserSettingStatusChanged; } set { if (SetProperty(ref isUserSettingStatusChanged, value)) { IsChangedChanged?.Invoke(this, new EventArgs()); } } }

        private bool groupedSettingsMode;
        public bool GroupedSettingsMode { get { return groupedSettingsMode; } set { SetProperty(ref groupedSettingsMode, value); OnPropertyChanged(nameof(IsEnabled)); } }

        private bool integrationSettingsMode;
        public bool IntegrationSettingsMode { get { return integrationSettingsMode; } set { SetProperty(ref integrationSettingsMode, value); OnPropertyChanged(nameof(IsEnabled)); } }

        public bool IsEnabled
        {
            // Editable only when not read-only and, in grouped mode, only once the user has taken
            // the setting over. For example, GroupedSettingsMode true with IsUserSetting false
            // gives false; outside grouped mode any non-read-only setting is enabled.
            get { return (ReadOnly == false) && (GroupedSettingsMode == false || IsUserSetting == true); }
        }

        private ApplicationSettingConstraintTypeEnum constraintType;

        /// <summary>
        /// Settings constraint type
        /// </summary>
        public ApplicationSettingConstraintTypeEnum ConstraintType { get { return constraintType; } set { SetProperty(ref constraintType, value); } }

        private RegExpConstraint regExpConstraintSpecification;

        /// <summary>
        /// Reg exp constraint
        /// </summary>
        public RegExpConstraint RegExpConstraintSpecification { get { return regExpConstraintSpecification; } set { SetProperty(ref regExpConstraintSpecification, value); } }

        private Dictionary<string, string> enumConstraintSpecification;

        /// <summary>
        /// Enum constraint
        /// </summary>
        public Dictionary<string, string> EnumConstraintSpecification { get { return enumConstraintSpecification; } set { SetProperty(ref enumConstraintSpecification, value); } }

        private Dictionary<int, int> rangesConstraintSpecification;

        /// <summary>
        /// Ranges of Min/Max constraint
        /// </summary>
        public Dictionary<int, int> RangesConstraintSpecification { get { return rangesConstraintSpecification; } set { SetProperty(ref rangesConstraintSpecification, value); } }

        private ICollection<string> checkBoxArrayConstraintSpecification;

        /// <summary>
        /// Collection of checkboxes constraint
        /// </summary>
        public ICollection<string> CheckBoxArrayConstraintSpecification { get { return checkBoxArrayConstraintSpecification; } set { SetProperty(ref checkBoxArrayConstraintSpecification, value); } }

        private StringArrayConstraint stringArrayConstraintSpecification;

        /// <summary>
        /// String array constraint constraint
        /// </summary>
        public StringArrayConstraint StringArrayConstraintSpecification { get { return stringArrayConstraintSpecification; } set { SetProperty(ref stringArrayConstraintSpecification, value); } }

        private JsonStringArrayConstraint jsonStringArrayConstraintSpecification;

        /// <summary>
        /// String array constraint constraint
        /// </summary>
        public JsonStringArrayConstraint JsonStringArrayConstraintSpecification { get { return jsonStringArrayConstraintSpecification; } set { SetProperty(ref jsonStringArrayConstraintSpecification, value); } }

        private MultilineConstraint multilineConstraintSpecification;

        /// <summary>
        /// Multiline constraint
        /// </summary>
        public MultilineConstraint MultilineConstraintSpecification { get { return multilineConstraintSpecification; } set { SetProperty(ref multilineConstraintSpecification, value); } }

        private ObjectArrayConstraint objectArrayConstraintSpecification;

        /// <summary>
        /// ObjectArray constraint
        /// </summary>
        public ObjectArrayConstraint ObjectArrayConstraintSpecification { get { return objectArrayConstraintSpecification; } set { SetProperty(ref objectArrayConstraintSpecification, value); } }

        /// <summary>
        /// List of ObjectList ApplicationSettings objects
        /// </summary>
        public ObservableCollection<ExpandoObject> ObjectList { get; set; } = new ObservableCollection<ExpandoObject>();

        /// <summary>
        /// List of StringArray ApplicationSettings objects
        /// </summary>
        public ObservableCollection<StringArrayItem> StringArrayList { get; set; } = new ObservableCollection<StringArrayItem>();

        /// <summary>
        /// List of CheckBoxArray ApplicationSettings objects
        /// </summary>
        public ObservableCollection<CheckBoxArrayItem> CheckBoxArrayList { get; set; } = new ObservableCollection<CheckBoxArrayItem>();

        /// <summary>
        /// List of JsonStringArray ApplicationSettings objects
        /// </summary>
        public ObservableCollection<string> JsonStringArrayList { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Gets the type of the setting. SetValue/GetValue will set/retrieve the value of the type.
        /// </summary>
        public ApplicationSettingTypeEnum SettingType
        {
            // Inferred from which typed value is non-null, checked in the order bool, int,
            // DateTime, TimeSpan. The first hit wins; anything else, including a model with all
            // four null, is a String setting. SetValueFromString only ever assigns the typed value
            // that matches this result, so it never changes a setting's type.
            get 
            {
                return BoolValue != null ? 
                    ApplicationSettingTypeEnum.Boolean : IntValue != null ? 
                        ApplicationSettingTypeEnum.Integer : DateTimeValue != null ? 
                            ApplicationSettingTypeEnum.DateTime : TimeSpanValue != null? 
                                ApplicationSettingTypeEnum.TimeSpan : ApplicationSettingTypeEnum.String;    
            }
        }

        /// <summary>
        /// Gets the value of the setting as a string.
        /// </summary>
        public string ValueString
        {
            get 
            { 
                // Formats numbers and dates with the current culture, so its output can differ
                // between machines. It feeds ToString, EditString for integers and time spans, and
                // the IsChanged comparisons with DbValue for integers and booleans.
                return BoolValue != null ? 
                    BoolValue.Value.ToString() : IntValue != null ? 
                        IntValue.Value.ToString() : DateTimeValue != null ? 
                            DateTimeValue.Value.ToString() : TimeSpanValue != null ? TimeSpanValue.Value.ToString() : StringValue; 
            }
        }

        /// <summary>
        /// Gets the value of the setting as a culture invariant string.
        /// </summary>
        public string InvariantValueString
        {
            get
            {
                // Culture-independent form: integers use the invariant culture and dates the fixed
                // year-month-day hour:minute:second pattern, which SetValueFromString parses back
                // with the invariant culture. Booleans and time spans use their own
                // culture-insensitive ToString, and strings pass through unchanged.
                return BoolValue != null ?
                    BoolValue.Value.ToString() : IntValue != null ?
                        IntValue.Value.ToString(CultureInfo.InvariantCulture) : DateTimeValue != null ? 
                            DateTimeValue.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : TimeSpanValue != null ? TimeSpanValue.Value.ToString() : StringValue;
            }
        }

        /// <summary>
        /// Controltype is used by SettingUserControlTemplateSelector to pick a template to edit the setting with.
        /// </summary>
        public enum ControlTypeEnum
        {
            UnknownType,
            String,
            Integer,
            CheckBox,
            Enum,
            DateTime,
            TimeSpan,
            ObjectArray,
            StringArray,
            CheckBoxArray,
            Password,
            ReadOnly,
            Link,
            ChipControl,
            Multiline
        }

        /// <summary>
        /// Controls the appereance of the editing control.
        /// </summary>
        public ControlTypeEnum ControlType
        {
            get  
            {
                // Constraint types are checked first, so a special editor wins even on a read-only
                // setting; a read-only setting with EnumConstraint still gets the Enum control.
                // Only when no listed constraint matches does ReadOnly pick the label control.
                // After that, the inferred SettingType chooses a basic editor.
                if (ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                {
                    return ControlTypeEnum.Enum;
                }
                else if (ConstraintType == ApplicationSettingConstraintTypeEnum.PasswordConstraint)
                {
                    return ControlTypeEnum.Password;
                }
                else if (ConstraintType == ApplicationSettingConstraintTypeEnum.CheckBoxArrayConstraint)
                {
                    return ControlTypeEnum.CheckBoxArray;
                }
                else if (ConstraintType == ApplicationSettingConstraintTypeEnum.MultilineStringConstraint)
                {
                    return ControlTypeEnum.Multiline;
                }
                else if (ConstraintType == ApplicationSettingConstraintTypeEnum.StringArrayConstraint)
                {
                    return ControlTypeEnum.StringArray;
                }
                else if (ConstraintType == ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint)
                {
                    return ControlTypeEnum.ChipControl;
                }
                else if (ConstraintType == ApplicationSettingConstraintTypeEnum.ObjectArrayConstraint)
                {
                    return ControlTypeEnum.ObjectArray;
                }
                else if (ConstraintType == ApplicationSettingConstraintTypeEnum.LinkConstraint)
                {
                    return ControlTypeEnum.Link;
                }
                else if (ReadOnly)
                {
                    // This must be last in order to be able use a special constraint on a readonly aka label setting. 
                    // Use a type before this IF to override the general readonly constraint
                    return ControlTypeEnum.ReadOnly;
                }

                // Reached only for constraints not listed above, such as NoConstraint,
                // RangesConstraint or RegExpConstraint, on a writable setting.
                if (SettingType == ApplicationSettingTypeEnum.Boolean)
                {
                    return ControlTypeEnum.CheckBox;
                }
                else if (SettingType == ApplicationSettingTypeEnum.Integer)
                {
                    return ControlTypeEnum.Integer;
                }
                else if (SettingType == ApplicationSettingTypeEnum.String)
                {
                    return ControlTypeEnum.String;
                }
                else if (SettingType == ApplicationSettingTypeEnum.DateTime)
                {
                    return ControlTypeEnum.DateTime;
                }
                else if (SettingType == ApplicationSettingTypeEnum.TimeSpan)
                {
                    return ControlTypeEnum.TimeSpan;
                }

                return ControlTypeEnum.UnknownType;
            } 
        }

        private bool isAddObjectLinkVisible;
        public bool IsAddObjectLinkVisible { get { return isAddObjectLinkVisible; } set { SetProperty(ref isAddObjectLinkVisible, value); OnPropertyChanged(nameof(this.isAddObjectLinkVisible)); } }

        /// <summary>
        /// Set value of the setting from the specified string. 
        /// </summary>
        /// <param name="value">The string value to set</param>
        /// <param name="dateTimeStyle">Determins how the Invariant Date time stringf shall be treated when parsing into DateTime</param>
        /// <returns>true if the value could be set</returns>
        public bool SetValueFromString(string value, DateTimeStyles dateTimeStyle = DateTimeStyles.AssumeUniversal)
        {
            // Parses the text according to the current SettingType and assigns only that typed
            // value. On a parse failure nothing is assigned and false is returned; strings always
            // succeed, null included. On success, SetEditStringIfNecessary rewrites EditString
            // from the new value where the type and constraint call for it, so integer input such
            // as 007 comes back as 7.
            bool retVal = false;

            switch (SettingType)
            {
                case ApplicationSettingTypeEnum.Boolean:
                    {
                        if (bool.TryParse(value, out var dVal))
                        {
                            BoolValue = dVal;
                            retVal = true;
                        }
                    }
                    break;
                case ApplicationSettingTypeEnum.Integer:
                    {
                        // Integers parse with the invariant culture and NumberStyles.Integer,
                        // which allows surrounding white space and a leading sign but no thousands
                        // separators.
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var iVal))
                        {
                            IntValue = iVal;
                            retVal = true;
                        }
                    }
                    break;
                case ApplicationSettingTypeEnum.DateTime:
                    {
                        // With the default AssumeUniversal, text without a zone is read as UTC and
                        // returned converted to local time. With AssumeLocal, which editor input
                        // uses, the text is read as local time. Either way the result is already
                        // local, so ToLocalTime leaves it as it is.
                        if (DateTime.TryParse(value, CultureInfo.InvariantCulture, dateTimeStyle, out var dateTime))
                        {
                            DateTimeValue = dateTime.ToLocalTime();
                            retVal = true;
                        }
                    }
                    break;
                case ApplicationSettingTypeEnum.TimeSpan:
                    {
                        // TimeSpan parses with the current culture; 01:30:00, for example, gives
                        // one and a half hours. It accepts the format that ValueString writes for
                        // a TimeSpan.
                        if (TimeSpan.TryParse(value, out var timeSpan))
                        {
                            TimeSpanValue = timeSpan;
                            retVal = true;
                        }
                    }
                    break;
                case ApplicationSettingTypeEnum.String:
                    {
                        // Any text is accepted unchanged, null included, so String settings always
                        // report success.
                        StringValue = value;
                        retVal = true;
                        break;
                    }
            }

            // EditString is refreshed only after a successful parse, so a rejected edit stays
            // visible in the editor.
            if (retVal)
            {
                SetEditStringIfNecessary();
            }

            return retVal;
        }

        public void SetPreviousValue()
        {
            // Restores PreviousValue through the same parser and discards the bool result, so an
            // unparsable previous value leaves the setting as it was. Dates here use the default
            // AssumeUniversal, so a stored string without a zone is read as UTC.
            SetValueFromString(PreviousValue);
        }

        /// <summary>
        /// Set EditString from ValueString if datatype is not a string type. A date takes the
        /// invariant form, which SetValueFromString parses back.
        /// </summary>
        private void SetEditStringIfNecessary()
        {
            // Follows the mapping-time overload below but uses this instance's own constraint.
            // Boolean settings, and strings under other constraints, keep EditString untouched;
            // for them ValidateAsync validates BoolValue or StringValue instead.
            switch (SettingType)
            {
                case ApplicationSettingTypeEnum.Integer:
                    if (ConstraintType == ApplicationSettingConstraintTypeEnum.NoConstraint ||
                        ConstraintType == ApplicationSettingConstraintTypeEnum.RangesConstraint ||
                        ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                    {
                        EditString = ValueString;
                    }
                    break;

                case ApplicationSettingTypeEnum.String:
                    if (ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint ||
                        ConstraintType == ApplicationSettingConstraintTypeEnum.MultilineStringConstraint)
                    {
                        EditString = ValueString;
                    }
                    break;

                case ApplicationSettingTypeEnum.DateTime:
                    // SetValueFromString parses this invariant text back with AssumeLocal when the
                    // edit is validated or saved, so the round trip keeps the same local time.
                    EditString = InvariantValueString;
                    break;

                case ApplicationSettingTypeEnum.TimeSpan:
                    EditString = ValueString;
                    break;
            }
        }

        public void SetDefaultValue()
        {
            // Same pattern as SetPreviousValue, using DefaultValue. With the default
            // AssumeUniversal, a date default without a zone is read as UTC.
            SetValueFromString(DefaultValue);
        }

        /// <summary>
        /// Set by the validation handlers, which compare the current value with DbValue or, for
        /// list settings, check whether any item changed. The setter raises IsChangedChanged only
        /// when the value really flips.
        /// </summary>
        private bool isChanged;
        /// <summary>
        /// Gets or sets a value indicating whether the specified setting has been changed within ApplicationSettings UI
        /// </summary>
        public bool IsChanged { get { return isChanged; } set { if (SetProperty(ref isChanged, value)) { IsChangedChanged?.Invoke(this, new EventArgs()); } } }

        /// <summary>
        /// Occurs when value changes in the IsChanged property
        /// </summary>
        public event EventHandler IsChangedChanged;

        /// <summary>
        /// Contains the setting key value as string
        /// </summary>
        public string DbValue;

        /// <summary>
        /// Diagnostic text in the form category:key:control : value, using the culture-dependent
        /// ValueString.
        /// </summary>
        public override string ToString()
        {
            return $"{CategoryKey}:{SettingKey}:{ControlType} : {ValueString}";
        }

        public void CreateMappings(IConfiguration configuration)
        {
            // Mapping from the stored contract. UI state members are ignored so mapping never
            // overwrites them, dates are turned into local time, and DbValue takes the contract's
            // string value as the baseline for later IsChanged comparisons. The AfterMap callback
            // and the value helpers read only their source and target arguments, so it does not
            // matter which instance calls CreateMappings.
            Mapper.CreateMap<ApplicationSettingFullContract, ApplicationSettingModel>()
                 .ForMember(destination => destination.EditString, opt => opt.Ignore())
                 .ForMember(destination => destination.SyntaxHighlighting, opt => opt.Ignore())
                 .ForMember(destination => destination.ObfuscatedValue, opt => opt.Ignore())
                 .ForMember(destination => destination.IsUserSetting, opt => opt.Ignore())
                 .ForMember(destination => destination.IsUserSettingStatusChanged, opt => opt.Ignore())
                 .ForMember(destination => destination.GroupedSettingsMode, opt => opt.Ignore())
                 .ForMember(destination => destination.IntegrationSettingsMode, opt => opt.Ignore())
                 .ForMember(destination => destination.IsAddObjectLinkVisible, opt => opt.Ignore())
                 .ForMember(destination => destination.ObjectSpecification, opt => opt.Ignore())
                 .ForMember(destination => destination.StringArrayList, opt => opt.Ignore())
                 .ForMember(destination => destination.CheckBoxArrayList, opt => opt.Ignore())
                 .ForMember(destination => destination.JsonStringArrayList, opt => opt.Ignore())
                 .ForMember(destination => destination.ChipControlMode, opt => opt.Ignore())
                 .ForMember(destination => destination.IsChanged, opt => opt.Ignore())
                 .ForMember(destination => destination.ChipError, opt => opt.Ignore())
                 .ForMember(destination => destination.EmailAddress, opt => opt.Ignore())
                 .ForMember(destination => destination.Timestamp, opt => opt.Ignore())
                 .ForMember(destination => destination.IsUserSettingInDb, opt => opt.Ignore())
                 .ForMember(destination => destination.ObjectList, opt => opt.Ignore())
                 .ForMember(destination => destination.DateTimeValue, opt => opt.MapFrom(source => source.DateTimeValue.HasValue ? source.DateTimeValue.Value.ToLocalTime() : (DateTime?)null))
                .ForMember(destination => destination.DbValue, opt => opt.MapFrom(source => source.ValueString))
                .AfterMap(AfterToMapping);

            // Mapping to the add-or-update command reads four values through helpers that first
            // re-parse EditString into the typed fields. So mapping has a side effect on the
            // source model: pending edits are committed to it before they are copied. Other
            // members follow AutoMapper's name matching.
            Mapper.CreateMap<ApplicationSettingModel, ApplicationSettingAddOrUpdateLiteCommand>()
                .ForMember(destination => destination.IntValue, opt => opt.MapFrom(source => this.GetIntValue(source)))
                .ForMember(destination => destination.DateTimeValue, opt => opt.MapFrom(source => this.GetDateTimeValue(source)))
                .ForMember(destination => destination.TimeSpanValue, opt => opt.MapFrom(source => this.GetTimeSpanValue(source)))
                .ForMember(destination => destination.StringValue, opt => opt.MapFrom(source => this.GetStringValue(source)));

            // The model's MessagingGroup_Id and Integration_Id are mapped explicitly onto the
            // delete command's MessagingGroupId and IntegrationId.
            Mapper.CreateMap<ApplicationSettingModel, ApplicationSettingDeleteCommand>()
                .ForMember(dest => dest.MessagingGroupId, opt => opt.MapFrom(source => source.MessagingGroup_Id))
                .ForMember(dest => dest.IntegrationId, opt => opt.MapFrom(source => source.Integration_Id)); ;
        }

        /// <summary>
        /// Runs after each contract-to-model map. It first fills EditString for the types and
        /// constraints that edit through text, then rebuilds ObjectList, StringArrayList,
        /// CheckBoxArrayList or JsonStringArrayList from the JSON in StringValue, and finally marks
        /// the target as done.
        /// </summary>
        private void AfterToMapping(ApplicationSettingFullContract source, ApplicationSettingModel target)
        {
            if (target.afterMapToDone) // Make sure we don't execute this more than once. It happens in UI when it saves and the page refreshes. Points to the same object containing old state.
            {
                return;
            }

            SetEditStringIfNecessary(source, target);

            DeserializeStringValueIfNecessary(source, target);

            target.afterMapToDone = true;
        }

        private void SetEditStringIfNecessary(ApplicationSettingFullContract source, ApplicationSettingModel target)
        {
            switch (source.SettingType)
            {
                case ApplicationSettingTypeEnum.Integer:
                    if (source.ConstraintType == ApplicationSettingConstraintTypeEnum.NoConstraint ||
                        source.ConstraintType == ApplicationSettingConstraintTypeEnum.RangesConstraint ||
                        source.ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                    {
                        target.EditString = target.ValueString;
                    }
                    break;
                case ApplicationSettingTypeEnum.String:
                    if (source.ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                    {
                        target.EditString = target.ValueString;
                    }
                    if (source.ConstraintType == ApplicationSettingConstraintTypeEnum.MultilineStringConstraint)
                    {
                        target.EditString = source.ValueString;
                        target.ObfuscateIfNecessary(source.MultilineConstraintSpecification);
                    }
                    break;

                case ApplicationSettingTypeEnum.DateTime:
                    target.EditString = target.InvariantValueString;
                    break;

                case ApplicationSettingTypeEnum.TimeSpan:
                    target.EditString = target.ValueString;
                    break;
            }
        }

        public void ObfuscateIfNecessary(MultilineConstraint multilineConstraintSpecification)
        {
            if (multilineConstraintSpecification?.HideTextBox == true)
            {
                SetObfuscatedValueForHiddenTextBox();
            }
            else if (multilineConstraintSpecification?.IsSecret == true)
            {
                EditString = ObfuscatedValue = Regex.Replace(EditString ?? string.Empty, @"[\w]", "*");
            }
        }

        private void DeserializeStringValueIfNecessary(ApplicationSettingFullContract source, ApplicationSettingModel target)
        {
            // Only the four list-backed constraints are expanded; every other constraint keeps its
            // value solely in the typed fields.
            switch (source.ConstraintType)
            {
                case ApplicationSettingConstraintTypeEnum.ObjectArrayConstraint:
                    {
                        // Each list is cleared before it is refilled, so a reused target does not
                        // collect duplicates. Every stored object is read as an ExpandoObject, so
                        // its properties stay dynamic.
                        target.ObjectList.Clear();
                        target.ObjectList.AddRange(JsonConvert.DeserializeObject<IEnumerable<ExpandoObject>>(source.StringValue));

                        // Add setting model   to each dynamic object
                        foreach (IDictionary<string, object> dynamicObject in target.ObjectList)
                        {
                            dynamicObject.Add(SettingModelKey, target);
                        }
                        break;
                    }

                case ApplicationSettingConstraintTypeEnum.StringArrayConstraint:
                    {
                        target.StringArrayList.Clear();
                        // Each entry is read into a StringArrayItem; its Id and Text come from the
                        // JSON objects that GetStringValue writes.
                        target.StringArrayList.AddRange(JsonConvert.DeserializeObject<IEnumerable<StringArrayItem>>(source.StringValue));

                        foreach (var item in target.StringArrayList)
                        {
                            item.SettingModel = target;
                            // DbValue snapshots the stored text so later edits can be compared
                            // item by item. The back reference lets validation reach the array
                            // constraint and the owning setting.
                            item.DbValue = item.Text;
                        }
                        break;
                    }

                case ApplicationSettingConstraintTypeEnum.CheckBoxArrayConstraint:
                    {
                        target.CheckBoxArrayList.Clear();
                        // The stored value is the array of checked labels, but the items
                        // themselves come from the constraint list, in its order. For example,
                        // constraint A, B, C with stored ["b"] yields A unchecked, B checked, C
                        // unchecked, and saving writes ["B"]. Stored labels not in the constraint
                        // get no item and are not written back.
                        var newValues = JsonConvert.DeserializeObject<string[]>(source.StringValue);

                        foreach (var constraintValue in source.CheckBoxArrayConstraintSpecification)
                        {
                            CheckBoxArrayItem item = new CheckBoxArrayItem();
                            item.Label = constraintValue;
                            item.SettingModel = target;
                            item.IsChecked = newValues.Any(i => i.Equals(constraintValue, StringComparison.OrdinalIgnoreCase));
                            item.DbValue = item.IsChecked;
                            target.CheckBoxArrayList.Add(item);
                        }
                        break;
                    }

                case ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint:
                    {
                        target.JsonStringArrayList.Clear();
                        // A null or empty stored value gives an empty list instead of being
                        // deserialized.
                        if (!string.IsNullOrEmpty(source.StringValue))
                        {
                            target.JsonStringArrayList.AddRange(JsonConvert.DeserializeObject<IEnumerable<string>>(source.StringValue));
                        }

                        // The chip control's mode follows the JSON string type. Each named case
                        // returns straight out, which ends the method just as the trailing break
                        // would.
                        switch (source.JsonStringArrayConstraintSpecification.JsonStringType)
                        {
                            case ApplicationSettingJsonStringTypeEnum.Integer:
                                target.ChipControlMode = ChipControl.ModeType.Integer;
                                return;
                            case ApplicationSettingJsonStringTypeEnum.HoursAndMinutes:
                                target.ChipControlMode = ChipControl.ModeType.HoursAndMinutes;
                                return;
                            case ApplicationSettingJsonStringTypeEnum.Minutes:
                                // JsonListChanged checks the Minutes mode's entries as integers.
                                target.ChipControlMode = ChipControl.ModeType.Minutes;
                                return;
                            case ApplicationSettingJsonStringTypeEnum.String:
                                target.ChipControlMode = ChipControl.ModeType.String;
                                return;
                            default:
                                target.ChipControlMode = ChipControl.ModeType.String; // Default if value missing in UACS settings.
                                break;
                        }
                        break;
                    }
            }
        }

        private TimeSpan? GetTimeSpanValue(ApplicationSettingModel source)
        {
            // Commits a TimeSpan edit before reading. If EditString does not parse, the previous
            // value is kept and returned; other setting types return the field as it is.
            if (source.SettingType == ApplicationSettingTypeEnum.TimeSpan)
            {
                source.SetValueFromString(source.EditString);
            }

            return source.timeSpanValue;
        }

        private DateTime? GetDateTimeValue(ApplicationSettingModel source)
        {
            if (source.SettingType == ApplicationSettingTypeEnum.DateTime)
            {
                // Editor text is parsed as local time, matching the invariant local text that
                // EditString was given at load.
                source.SetValueFromString(source.EditString, DateTimeStyles.AssumeLocal);
            }

            // Dates leave the model as UTC, undoing the ToLocalTime applied when mapping from the
            // contract.
            return source.DateTimeValue is null ? (DateTime?)null : source.DateTimeValue.Value.ToUniversalTime();
        }

        private int? GetIntValue(ApplicationSettingModel source)
        {
            if (source.SettingType == ApplicationSettingTypeEnum.Integer)
            {
                // Only the constraints whose editor writes EditString are re-parsed: the same
                // three that SetEditStringIfNecessary fills.
                if (source.ConstraintType == ApplicationSettingConstraintTypeEnum.NoConstraint ||
                    source.ConstraintType == ApplicationSettingConstraintTypeEnum.RangesConstraint ||
                    source.ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                {
                    source.SetValueFromString(source.EditString);
                }
            }

            return source.intValue;
        }

        private string GetStringValue(ApplicationSettingModel source)
        {
            if (source.SettingType == ApplicationSettingTypeEnum.String)
            {
                if (source.ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                {
                    source.SetValueFromString(source.EditString);
                }
                else if (source.ConstraintType == ApplicationSettingConstraintTypeEnum.MultilineStringConstraint && (!source.MultilineConstraintSpecification.IsSecret || source.EditString != source.ObfuscatedValue))
                {
                    source.SetValueFromString(source.EditString);
                }
            }

            // Plain strings return StringValue as it is; the list constraints below replace it
            // with JSON built from their bindable collections.
            string stringValue = source.StringValue;

            switch (source.ConstraintType)
            {
                case ApplicationSettingConstraintTypeEnum.ObjectArrayConstraint:
                    {
                        // Serialize to string (remove the SettingModel from the ExpenderObjects, because it causes an infinite recursion
                        foreach (IDictionary<string, object> dynamicObject in source.ObjectList)
                        {
                            dynamicObject.Remove(SettingModelKey);
                        }

                        // Serializes the dynamic objects with the back reference removed, so only
                        // their own properties are written.
                        stringValue = JsonConvert.SerializeObject(source.ObjectList);

                        // Remember to add back the data we deleted
                        foreach (IDictionary<string, object> dynamicObject in source.ObjectList)
                        {
                            dynamicObject.Add(SettingModelKey, source);
                        }
                        break;
                    }
                case ApplicationSettingConstraintTypeEnum.StringArrayConstraint:
                    {
                        // Writes an array of {Id, Text} objects and leaves out DbValue, IsChanged
                        // and the model reference. This is the shape
                        // DeserializeStringValueIfNecessary reads back.
                        stringValue = JsonConvert.SerializeObject(from item in source.StringArrayList
                                                                  select new { item.Id, item.Text });
                        break;
                    }

                case ApplicationSettingConstraintTypeEnum.CheckBoxArrayConstraint:
                    {
                        // Only checked labels are written, in list order, so a setting with
                        // nothing checked gives [].
                        stringValue = JsonConvert.SerializeObject((from item in source.CheckBoxArrayList
                                                                   where item.IsChecked
                                                                   select item.Label).ToArray());
                        break;
                    }

                case ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint:
                    {
                        // An empty list is written as [], not as an empty string.
                        stringValue = JsonConvert.SerializeObject(source.JsonStringArrayList);
                        break;
                    }
            }

            return stringValue;
        }

        /// <summary>
        /// Setup validation of certain pre defined properties.
        /// </summary>
        public void HookUpValidation()
        {
            // Subscribes this model and each item currently in the string and checkbox lists.
            // Items added later are not hooked, so call this after the lists are filled. Each call
            // adds another subscription, so pair it with exactly one UnHookValidation.
            PropertyChanged += ValidatePropertyChanged;

            foreach (var item in StringArrayList)
            {
                item.PropertyChanged += ValidatePropertyChanged;
            }

            foreach (var item in CheckBoxArrayList)
            {
                item.PropertyChanged += ValidatePropertyChanged;
            }

            // Only JsonStringArray settings react to additions and removals, because their chips
            // change the collection rather than a property.
            if (this.ConstraintType == ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint)
            {
                JsonStringArrayList.CollectionChanged += JsonListChanged;
            }
        }

        private void JsonListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (this.ConstraintType == ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint)
            {
                // The baseline comes from DbValue, the JSON stored when the model was mapped; a
                // null or empty DbValue counts as an empty list.
                IEnumerable<string> dbList = string.IsNullOrEmpty(this.DbValue) ? Enumerable.Empty<string>() : JsonConvert.DeserializeObject<IEnumerable<string>>(this.DbValue);

                ObservableCollection<string> ListObject = sender as ObservableCollection<string>;
                bool isChanged = false;

                switch (ChipControlMode)
                {
                    case ChipControl.ModeType.String:
                        // String mode: a different count, or any entry missing from the baseline,
                        // marks a change. Order is ignored, so [a, b] reordered to [b, a] counts
                        // as unchanged.
                        if (ListObject.Count() != dbList.Count())
                        {
                            isChanged = true;
                        }
                        foreach (string item in ListObject)
                        {
                            if (!dbList.Contains(item))
                            {
                                isChanged = true;
                                break;
                            }
                        }
                        break;
                    case ChipControl.ModeType.Integer:
                    case ChipControl.ModeType.Minutes:
                        // Need to check that also numbers are valid
                        if (ListObject.Count() != dbList.Count())
                        {
                            isChanged = true;
                        }
                        // Integer and Minutes modes: the first entry that does not parse as an int
                        // gets an error keyed by its own text and ends the scan. Entries checked
                        // before it that are missing from the baseline still mark a change.
                        foreach (string item in ListObject)
                        {
                            if (!int.TryParse(item, out _))
                            {
                                AddError(item, "Not a valid number");
                                break;
                            }
                            else if (!dbList.Contains(item))
                            {
                                isChanged = true;
                            }
                        }
                        break;
                    default:
                        break;
                }

                // IsChanged is recomputed from scratch on every collection change, so undoing an
                // edit returns it to false.
                this.IsChanged = isChanged;
            }
        }

        /// <summary>
        /// Remove special validation hooks setup by HookUpValidation
        /// </summary>
        public void UnHookValidation()
        {
            // Removes the handlers that HookUpValidation added, walking the items present now.
            PropertyChanged -= ValidatePropertyChanged;

            foreach (var item in StringArrayList)
            {
                item.PropertyChanged -= ValidatePropertyChanged;
            }

            foreach (var item in CheckBoxArrayList)
            {
                item.PropertyChanged -= ValidatePropertyChanged;
            }

            if (this.ConstraintType == ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint)
            {
                JsonStringArrayList.CollectionChanged -= JsonListChanged;
            }
        }

        /// <summary>
        /// Clear all errors on all setting items.
        /// </summary>
        internal void ClearAllErrors()
        { 
            //Clear all error on string to prevent property validation
            foreach (var StringArrayItem in StringArrayList.NullAsEmpty())
            {
                // Each item keeps its own error list, so each is cleared separately before this
                // model's lists.
                StringArrayItem.ClearAllErrors();
            }

            //Clear all error on checkbox to prevent property validation
            foreach (var CheckBoxArrayItem in CheckBoxArrayList.NullAsEmpty())
            {
                CheckBoxArrayItem.ClearAllErrors();
            }

            // Clear eddor set by property validationclear errors for each property error

            foreach (var ValidationError in this.ValidationErrors)
            {
                // Each property's list is emptied in place and its ErrorsChanged is raised, so
                // bound controls drop their error display; HasErrors is announced after each one.
                ValidationError.Value.Clear();

                RaiseErrorsChanged(ValidationError.Key);
                OnPropertyChanged(nameof(this.HasErrors));
            }
        }

        /// <summary>
        /// Contains all validation erros
        /// </summary>
        public string ErrorMessages
        {
            // Holds every message across all properties, one per line; two errors on StringValue
            // and one on EditString give three lines for the tool tip.
            get
            {
                // Merge all values into on string and return it for the error tool tip 
                return string.Join(Environment.NewLine, this.ValidationErrors.SelectMany(ve => ve.Value));
            }
        }

        private string chipError;

        public string ChipError
        {
            get { return this.chipError; }
            set
            {
                // Clearing removes the previous message by its text, which is why the field is
                // overwritten only afterwards. A non-empty value adds its message under the
                // ChipDataList key.
                if (string.IsNullOrEmpty(value))
                {
                    RemoveError("ChipDataList", this.chipError);
                }
                else
                {
                    AddError("ChipDataList", value);
                }

                this.chipError = value;
            }
        }
      
        /// <summary>
        /// Add error message but also notify <see cref="ErrorMessages" /> had have changed.
        /// </summary>
        /// <param name="propertyName">Property whos value caused the error.</param>
        /// <param name="errorMessage">The error message added</param>
        private void AddError(string propertyName, string errorMessage)
        {
            // Hides the base AddError for calls inside this class, so every added error also
            // refreshes the combined ErrorMessages text.
            base.AddError(propertyName, errorMessage);
            OnPropertyChanged(nameof(this.ErrorMessages));
        }

        /// <summary>
        /// Scratch property for the email constraint. Each recipient is written here in turn so
        /// that the EmailAddress attribute can be applied through Validator.TryValidateProperty.
        /// Mapping ignores it.
        /// </summary>
        [EmailAddress]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Validate all property values that have changed since model was specified
        /// </summary>
        public async Task ValidateAsync()
        {
            // Full validation before saving. It passes onChange false for the setting's own value,
            // which enables the checks that change-time validation skips: messaging number
            // queries, OpenID and SOAP URL checks, and multiline syntax. Array items are validated
            // as on a change.
            if (ConstraintType == ApplicationSettingConstraintTypeEnum.StringArrayConstraint)
            {
                foreach (var item in StringArrayList)
                {
                    await ValidatePropertyAsync(item, "Text", true);
                }
            }
            else if (ConstraintType == ApplicationSettingConstraintTypeEnum.CheckBoxArrayConstraint)
            {
                foreach (var item in CheckBoxArrayList)
                {
                    await ValidatePropertyAsync(item, "IsChecked", true);
                }
            }
            else if (ConstraintType == ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint)
            {
                // Chip and object lists are not validated here; chip entries are checked in
                // JsonListChanged.
                return;
            }
            else if (ConstraintType == ApplicationSettingConstraintTypeEnum.ObjectArrayConstraint)
            {
                return;
            }
            else
            {
                // The key picks which branch of ValidatePropertyAsync runs, namely the property
                // the editor writes. An integer with RangesConstraint validates EditString, which
                // is parsed into IntValue; a String setting with MultilineStringConstraint
                // validates StringValue directly.
                string key = "StringValue";
                switch (SettingType)
                {
                    case ApplicationSettingTypeEnum.Boolean:
                        key = "BoolValue";
                        break;

                    case ApplicationSettingTypeEnum.Integer:
                        if (ConstraintType == ApplicationSettingConstraintTypeEnum.NoConstraint ||
                            ConstraintType == ApplicationSettingConstraintTypeEnum.RangesConstraint ||
                            ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                        {
                            key = "EditString";
                        }
                        else
                        {
                            key = "IntValue";
                        }
                        break;

                    case ApplicationSettingTypeEnum.String:
                        if (ConstraintType == ApplicationSettingConstraintTypeEnum.EnumConstraint)
                        {
                            key = "EditString";
                        }
                        else
                        {
                            key = "StringValue";
                        }
                        break;

                    case ApplicationSettingTypeEnum.DateTime:
                    case ApplicationSettingTypeEnum.TimeSpan:
                        key = "EditString";
                        break;
                }

                await ValidatePropertyAsync(this, key, false);
            }
        }

        /// <summary>
        /// Validate only on change of defined properties you can see where this is used in the method.
        /// </summary>
        /// <param name="sender">The object sending the validation, is usually <see cref="System.ComponentModel.PropertyChangedEventArgs"/></param>
        /// <param name="e">The event arguments</param>
        private void ValidatePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Change notifications start the asynchronous validation without awaiting it, so the
            // handler returns at once and any lookups finish later. Every property name passes
            // through; a name that matches no branch only has its own errors cleared.
            ValidatePropertyAsync(sender, e.PropertyName, true);
        }

        private async Task ValidatePropertyAsync(object sender, string propertyName, bool onChange)
        {
            // Errors for this property are wiped first, so each run replaces the previous result
            // for the same key instead of adding to it.
            ClearErrors(propertyName);

            if (propertyName == nameof(EditString))
            {
                switch (SettingType)
                {
                    case ApplicationSettingTypeEnum.Integer:
                        // A bad integer returns early, leaving IsChanged and the typed value as
                        // they were.
                        if (!SetValueFromString(EditString))
                        {
                            AddError(nameof(EditString), "Not a valid Integer value.");
                            return;
                        }
                        break;

                    case ApplicationSettingTypeEnum.String:
                        if (ConstraintType == ApplicationSettingConstraintTypeEnum.MultilineStringConstraint)
                        {
                            // Multiline text is not copied into StringValue here. The run is
                            // redirected to the StringValue branch, whose multiline checks read
                            // EditString, and the IsChanged set there from StringValue is then
                            // replaced by the multiline comparison.
                            propertyName = nameof(StringValue);
                        }
                        else
                        {
                            // Enum strings take the chosen value directly; a String parse never
                            // fails.
                            SetValueFromString(EditString);
                        }
                        break;

                    case ApplicationSettingTypeEnum.DateTime:
                        // DateTime edits are read as local time. Unlike integers, a parse error
                        // does not return, so IsChanged is still updated below.
                        if (!SetValueFromString(EditString, DateTimeStyles.AssumeLocal))
                        {
                            AddError(nameof(EditString), "Not a valid DateTime value.");
                        }
                        break;

                    case ApplicationSettingTypeEnum.TimeSpan:
                        if (!SetValueFromString(EditString))
                        {
                            AddError(nameof(EditString), "Not a valid TimeSpan value.");
                        }
                        break;
                }
                // Compares the raw editor text with the stored string baseline.
                IsChanged = EditString != this.DbValue;
            }

            if (propertyName == nameof(StringValue))
            {
                // Set first for every constraint; the multiline branch overrides it with its own
                // comparison.
                IsChanged = StringValue != this.DbValue;
                switch (this.ConstraintType)
                {
                    case ApplicationSettingConstraintTypeEnum.NoConstraint:
                    case ApplicationSettingConstraintTypeEnum.PasswordConstraint:
                        break;
                    case ApplicationSettingConstraintTypeEnum.JsonStringArrayConstraint:
                        break;
                    case ApplicationSettingConstraintTypeEnum.IpHostnameArrayConstraint:
                        {
                            // Entries are comma-separated and empty ones are dropped, so a,,b has
                            // two entries; entries are not trimmed. The count must fit
                            // RangesConstraintSpecification; ranges {1:3}, for example, reject
                            // four hosts.
                            var hostNames = StringValue?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];

                            if (!CheckRanges(hostNames.Length, this.RangesConstraintSpecification))
                            {
                                AddError(propertyName, $"Invalid number of entries. Allowed number(s): {RangesToString(rangesConstraintSpecification)}.");
                            }

                            foreach (var hostname in hostNames)
                            {
                                try
                                {
                                    // A host is rejected when it is localhost, an IP literal, or a
                                    // name whose DNS lookup returns no IPv4 address. A failed
                                    // lookup (SocketException) is rejected too. The lookup runs on
                                    // every validation, change-time runs included.
                                    if (hostname == "localhost" || IPAddress.TryParse(hostname, out _)
                                        || !(await Dns.GetHostEntryAsync(hostname)).AddressList.Any(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
                                    {
                                        InvalidHostName(hostname);
                                    }
                                }
                                catch (System.Net.Sockets.SocketException)
                                {
                                    InvalidHostName(hostname);
                                }
                            }
                        }
                        break;
                    case ApplicationSettingConstraintTypeEnum.EnumConstraint:
                        break;
                    case ApplicationSettingConstraintTypeEnum.RangesConstraint:
                        {
                            // With RangesConstraint, a string's length, not its value, must fall
                            // in one of the ranges.
                            CheckStringLength(propertyName, StringValue, this.RangesConstraintSpecification);
                            break;
                        }
                    case ApplicationSettingConstraintTypeEnum.RegExpConstraint:
                        {
                            // Check if the value matches type
                            CheckRegExpConstraint(propertyName, StringValue, this.RegExpConstraintSpecification);
                            break;
                        }
                    case ApplicationSettingConstraintTypeEnum.EmailAddressConstraint:
                        {
                            // Recipients may be separated by comma, semicolon or colon. Each is
                            // trimmed before checking, and the error names the recipient only when
                            // there is more than one.
                            var emailAddresses = StringValue?.Split(new[] { ',', ';', ':' }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];

                            if (!CheckRanges(emailAddresses.Length, this.RangesConstraintSpecification))
                            {
                                AddError(propertyName, $"Invalid number of entries. Allowed number(s): {RangesToString(rangesConstraintSpecification)}.");
                            }

                            foreach (var recipient in emailAddresses)
                            {
                                EmailAddress = recipient.Trim();
                                var validationResults = new List<ValidationResult>(1);
                                var validationContext = new ValidationContext(this)
                                {
                                    MemberName = nameof(EmailAddress)
                                };

                                // TryValidateProperty applies the EmailAddress attribute declared
                                // on the scratch property, and each failing recipient adds one
                                // error.
                                if (!Validator.TryValidateProperty(EmailAddress, validationContext, validationResults))
                                {
                                    AddError(propertyName,
                                        emailAddresses.Count() > 1
                                            ? $"Invalid email address: {recipient}"
                                            : "Invalid email address.");
                                }
                            }
                            break;
                        }
                    case ApplicationSettingConstraintTypeEnum.UserAndMessagingGroupConstraint:
                        {
                            // Uses the same splitting as the email list. The format check runs on
                            // every change; the per-number query runs only on full validation and
                            // only for numbers that passed the format check.
                            var CallIds = StringValue?.Split(new[] { ',', ';', ':' }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];

                            if (!CheckRanges(CallIds.Length, this.RangesConstraintSpecification))
                            {
                                AddError(propertyName, $"Invalid number of entries. Allowed number(s): {RangesToString(rangesConstraintSpecification)}.");
                            }

                            foreach (var CallId in CallIds)
                            {
                                if (!CallId.IsValidUniteCallId())
                                {
                                    if (CallIds.Count() > 1)
                                    {
                                        AddError(propertyName, "Invalid messaging number: " + CallId);
                                    }
                                    else
                                    {
                                        AddError(propertyName, "Invalid messaging number.");
                                    }
                                }
                                else if (onChange == false)
                                {
                                    // The query asks not to look up group members, because only
                                    // the status code is used.
                                    var sendQuery = await CommandFacade.SendQuery<UserOrMessagingGroupQueryResult>(new UserOrMessagingGroupQuery()
                                    {
                                        CallIdWithPrefix = CallId,
                                        DontLookUpGroupMembers = true
                                    });

                                    // A faulted query or BadRequest is reported as a lookup error,
                                    // and NotFound as a missing number; any other status is
                                    // accepted.
                                    if (sendQuery.IsFaulted || sendQuery.StatusCode == UserOrMessagingGroupQueryResult.StatusCodes.BadRequest)
                                    {
                                        if (CallIds.Count() > 1)
                                        {
                                            AddError(propertyName, "Error when looking for messaging number: " + CallId);
                                        }
                                        else
                                        {
                                            AddError(propertyName, "Error when looking for messaging number.");
                                        }
                                    }
                                    else if (sendQuery.StatusCode == UserOrMessagingGroupQueryResult.StatusCodes.NotFound)
                                    {
                                        if (CallIds.Count() > 1)
                                        {
                                            AddError(propertyName, "Messaging number not found: " + CallId);
                                        }
                                        else
                                        {
                                            AddError(propertyName, "Messaging number not found.");
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case ApplicationSettingConstraintTypeEnum.UserOrMessagingGroupConstraint:
                        {
                            // Check if the value matches type
                            var value = ValueString;

                            // An empty value passes the format check, and a non-empty one must be
                            // a valid call id. On full validation the number is queried, and only
                            // a faulted or BadRequest result or an Occupied status is an error.
                            if (value.IsNullOrEmpty() == false && value.IsValidUniteCallId() == false)
                            {
                                AddError(propertyName, "Invalid messaging number.");
                            }
                            else if (onChange == false)
                            {
                                var sendQuery = await CommandFacade.SendQuery<UserOrMessagingGroupQueryResult>(new UserOrMessagingGroupQuery()
                                {
                                    CallIdWithPrefix = value,
                                    DontLookUpGroupMembers = true
                                });

                                if (sendQuery.IsFaulted || sendQuery.StatusCode == UserOrMessagingGroupQueryResult.StatusCodes.BadRequest)
                                {
                                    AddError(propertyName, "Error when looking for messaging number.");
                                }
                                else if (sendQuery.StatusCode == UserOrMessagingGroupQueryResult.StatusCodes.Occupied)
                                {
                                    AddError(propertyName, "messaging number in use.");
                                }
                            }
                            break;
                        }
                    case ApplicationSettingConstraintTypeEnum.OpenIdAuthorityConstraint:
                        {
                            // Check if the value matches type
                            var value = ValueString;

                            // Checked only on full validation of a non-empty value. The cheap
                            // format rules come first, and each break leaves the switch, skipping
                            // the network request.
                            if (!value.IsNullOrEmpty() && onChange == false)
                            {
                                try
                                {
                                    UrlAttribute attribute = new UrlAttribute();
                                    if (!value.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                                    {
                                        AddError(propertyName, "URL should start with https://.");
                                        break;
                                    }
                                    else if (value.EndsWith("/"))
                                    {
                                        AddError(propertyName, "URL should not end with /.");
                                        break;
                                    }
                                    else if (!attribute.IsValid(value))
                                    {
                                        AddError(propertyName, "Invalid URL.");
                                        break;
                                    }

                                    using (HttpClient client = new HttpClient())
                                    {
                                        // Fetches the OpenID discovery document under the
                                        // authority. Because a trailing slash is rejected above,
                                        // the path joins with exactly one slash.
                                        var wellKnownUrl = value + "/.well-known/openid-configuration";
                                        HttpResponseMessage response = await client.GetAsync(wellKnownUrl);

                                        if (!response.IsSuccessStatusCode)
                                        {
                                            AddError(propertyName, $"Status code={response.StatusCode} when validating OpenID Authority URL.");
                                            break;
                                        }

                                        var jsonString = await response.Content.ReadAsStringAsync();
                                        dynamic json = JsonConvert.DeserializeObject<ExpandoObject>(jsonString);

                                        // If the issuer differs only by letter case, the entered
                                        // value is replaced by the issuer's exact text and no
                                        // error is raised. Any other difference is an error that
                                        // quotes the configured issuer. For example, a value typed
                                        // with an upper-case host whose issuer is lower-case is
                                        // corrected rather than rejected.
                                        if (json.issuer.ToString() != StringValue && StringValue.Equals(json.issuer.ToString(), StringComparison.OrdinalIgnoreCase))
                                        {
                                            this.StringValue = json.issuer.ToString();
                                            break;
                                        }

                                        if (json.issuer.ToString() != StringValue)
                                        {
                                            AddError(propertyName, $"The configured issuer is {json.issuer}");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The innermost exception's message is shown, since a failed
                                    // request may wrap its cause.
                                    while (ex.InnerException != null)
                                    {
                                        ex = ex.InnerException;
                                    }
                                    AddError(propertyName, "Error when validating OpenID Authority URL:" + Environment.NewLine + ex.Message);
                                }
                            }
                        }
                        break;
                    case ApplicationSettingConstraintTypeEnum.MultilineStringConstraint:
                        {
                            // Change detection depends on the display mode. A hidden text box
                            // compares the real text with DbValue. A secret compares with the mask
                            // created at load, so only typing something other than the stars
                            // counts. A normal box compares with DbValue.
                            if (multilineConstraintSpecification.HideTextBox)
                            {
                                SetObfuscatedValueForHiddenTextBox();
                                IsChanged = EditString != this.DbValue;
                            }
                            else if (multilineConstraintSpecification.IsSecret)
                            {
                                IsChanged = EditString != this.ObfuscatedValue;
                            }
                            else
                            {
                                IsChanged = EditString != this.DbValue;
                            }

                            // Syntax and schema checks run only on full validation of changed,
                            // non-empty text; otherwise earlier errors for this key are cleared.
                            if (!onChange && IsChanged && EditString?.Length > 0)
                            {
                                // Check if the value matches type
                                if (multilineConstraintSpecification.MultilineType == ApplicationSettingMultilineTypeEnum.Xml)
                                {
                                    try
                                    {
                                        XmlDocument xmlDoc = new XmlDocument();
                                        var rootElementName = multilineConstraintSpecification.RootElementName;
                                        // A root element name wraps the text, so content with
                                        // several top-level elements still forms one document;
                                        // root r and text <a/><b/>, for example, become
                                        // <r><a/><b/></r>.
                                        var xml = rootElementName.IsNullOrEmpty() ? EditString : "<" + rootElementName + ">" + EditString + "</" + rootElementName + ">";

                                        // With no resolver, external DTDs and entities referenced
                                        // by the text are not fetched.
                                        xmlDoc.XmlResolver = null;
                                        xmlDoc.LoadXml(xml);

                                        if (!multilineConstraintSpecification.Schema.IsNullOrEmpty())
                                        {
                                            // Schema read and validation problems are thrown from
                                            // the callbacks, so only the first one reaches the
                                            // catch and becomes the error.
                                            XmlSchema schema = XmlSchema.Read(new StringReader(multilineConstraintSpecification.Schema), (o, e) => { throw new Exception(e.Message); });
                                            xmlDoc.Schemas.Add(schema);
                                            xmlDoc.Validate((o, e) => { throw new Exception(e.Message); });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        AddError(propertyName, ex.Message);
                                    }
                                }
                                else if (multilineConstraintSpecification.MultilineType == ApplicationSettingMultilineTypeEnum.Json)
                                {

                                    try
                                    {
                                        // The first non-space character decides whether an array
                                        // or an object is expected. A parse failure throws, and
                                        // its message becomes the error.
                                        if (EditString.TrimStart().StartsWith("["))
                                        {
                                            JArray.Parse(EditString);
                                        }
                                        else
                                        {
                                            JObject.Parse(EditString);
                                        }

                                        if (!multilineConstraintSpecification.Schema.IsNullOrEmpty())
                                        {
                                            JsonValidatingReader validatingReader = new JsonValidatingReader(new JsonTextReader(new StringReader(EditString)))
                                            {
                                                Schema = JsonSchema.Parse(multilineConstraintSpecification.Schema)
                                            };

                                            // Unlike the XML path, every schema violation the
                                            // reader reports becomes its own error, because this
                                            // handler records rather than throws.
                                            validatingReader.ValidationEventHandler += (o, e) => { AddError(propertyName, e.Message); };
                                            JsonSerializer serializer = new JsonSerializer();
                                            serializer.Deserialize(validatingReader);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        AddError(propertyName, ex.Message);
                                    }
                                }
                            }
                            else
                            {
                                ClearErrors(propertyName);
                            }

                            // Check minimum and maximum length
                            if (editString?.Length > maxTextLength)
                            {
                                // Reads the backing field; the length limit applies on every run,
                                // change-time runs included.
                                AddError(propertyName, $"The text is too long ({editString.Length} is longer than {maxTextLength} characters).");
                            }

                            break;
                        }
                    case ApplicationSettingConstraintTypeEnum.SoapUrlConstraint:
                        {
                            // Check if the value matches type
                            var value = ValueString;

                            if (value.IsNullOrEmpty() == false && onChange == false)
                            {

                                try
                                {
                                    UrlAttribute attribute = new UrlAttribute();
                                    // The URL must be http or https, then a host, then a single
                                    // path segment that starts with PBX followed by optional
                                    // digits, a hyphen and word characters, and it must end in
                                    // /user.soap, case ignored. Group 1 keeps the scheme and host.
                                    Match match = Regex.Match(value, @"^(https?://[^/]+)/PBX\d*-?\w*/user\.soap$",
                                            RegexOptions.IgnoreCase);


                                    if (!match.Success)
                                    {
                                        AddError(propertyName, "URL is not in the expected format.");
                                        break;
                                    }
                                    else if (!attribute.IsValid(value))
                                    {
                                        AddError(propertyName, "Invalid URL.");
                                        break;
                                    }

                                    using (HttpClient client = new HttpClient())
                                    {
                                        // The reachability test requests a fixed file on the same
                                        // host instead of the SOAP endpoint itself; any
                                        // non-success status is an error.
                                        string wsdlUrl = match.Groups[1].Value + "/pbx10_00.wsdl";

                                        HttpResponseMessage response = await client.GetAsync(wsdlUrl);

                                        if (!response.IsSuccessStatusCode)
                                        {
                                            AddError(propertyName, $"Status code={response.StatusCode} when checking if hostname is valid Innovaphone hostname ({wsdlUrl}).");
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // As in the OpenID check, only the innermost exception's
                                    // message is shown.
                                    while (ex.InnerException != null)
                                    {
                                        ex = ex.InnerException;
                                    }
                                    AddError(propertyName, "Error when validating innovaphone SOAP API URL:" + Environment.NewLine + ex.Message);
                                }
                            }
                        }
                        break;
                }
            }

            if (propertyName == nameof(IntValue))
            {
                switch (this.ConstraintType)
                {
                    case ApplicationSettingConstraintTypeEnum.NoConstraint:
                        break;
                    // Here the ranges bound the integer value itself; ranges {1:5, 10:10}, for
                    // example, reject 7 and report Allowed values: 1 – 5, 10.
                    case ApplicationSettingConstraintTypeEnum.RangesConstraint:
                        // Check minimum and maximum value
                        if (!CheckRanges(IntValue.Value, this.RangesConstraintSpecification))
                        {
                            AddError(propertyName, $"Invalid value.{Environment.NewLine}Allowed values: {RangesToString(RangesConstraintSpecification)}.");
                        }
                        break;
                }
                // Integers and booleans compare the culture-formatted ValueString with DbValue.
                IsChanged = ValueString != this.DbValue;
            }

            if (propertyName == nameof(BoolValue))
            {
                IsChanged = ValueString != this.DbValue;
            }

            if (propertyName == nameof(StringArrayItem.Text))
            {
                if (sender is StringArrayItem item)
                {
                    // The text is checked against the array constraint's optional length ranges
                    // and pattern. Errors are recorded on this model under the Text key, not on
                    // the item.
                    if (item.Text != null && item.SettingModel.StringArrayConstraintSpecification.Ranges != null)
                    {
                        CheckStringLength(propertyName, item.Text, item.SettingModel.StringArrayConstraintSpecification.Ranges);
                    }

                    if (item.Text != null && !string.IsNullOrEmpty(item.SettingModel.StringArrayConstraintSpecification.RegExp))
                    {
                        CheckRegExp(propertyName, item.Text, item.SettingModel.StringArrayConstraintSpecification.RegExp);
                    }

                    // ClearErrors wiped the shared Text key, so the pattern error of every other
                    // changed item is added again; otherwise one item's edit would hide another
                    // item's problem.
                    foreach (var element in StringArrayList.Where(x => x.IsChanged && x.Text != null))
                    {
                        CheckRegExp(propertyName, element.Text, item.SettingModel.StringArrayConstraintSpecification.RegExp);
                    }

                    // An item counts as changed against its loaded text, and the setting counts as
                    // changed while any item is.
                    item.IsChanged = item.Text != item.DbValue;
                    item.SettingModel.IsChanged = item.SettingModel.StringArrayList.Any(i => i.IsChanged);
                }
            }

            if (propertyName == nameof(CheckBoxArrayItem.IsChecked))
            {
                if (sender is CheckBoxArrayItem item)
                {
                    // Same rule for checkboxes: each is compared with its loaded checked state,
                    // and the setting is changed while any checkbox is.
                    item.IsChanged = item.IsChecked != item.DbValue;
                    item.SettingModel.IsChanged = item.SettingModel.CheckBoxArrayList.Any(i => i.IsChanged);
                }
            }

            if (propertyName == nameof(IsUserSetting))
            {
                // Tracks whether the user-setting flag differs from its stored state, separately
                // from IsChanged.
                IsUserSettingStatusChanged = IsUserSetting != IsUserSettingInDb;
            }
        }

        private void SetObfuscatedValueForHiddenTextBox()
        {
            // Replaces the hidden text with one of two fixed summaries, so the UI shows only
            // whether a value exists; a null or empty EditString counts as no value.
            ObfuscatedValue = EditString.IsNullOrEmpty() ? "Does not have a value" : "Has a value";
        }

        private void CheckRegExpConstraint(string propertyName, string stringValue, RegExpConstraint regExpConstraintSpecification)
        {
            // A null value fails outright. Otherwise both the length ranges and the pattern are
            // checked, and each failure adds its own error.
            if (stringValue == null)
            {
                AddError(propertyName, "Invalid input.");
                return;
            }

            CheckStringLength(propertyName, stringValue, regExpConstraintSpecification.Ranges);
            CheckRegExp(propertyName, stringValue, regExpConstraintSpecification.RegExp);
        }

        /// <summary>
        /// Null text always fails, and an empty pattern accepts any non-null text. Regex.IsMatch is
        /// unanchored, so the pattern may match anywhere in the text unless it uses ^ and $.
        /// </summary>
        private void CheckRegExp(string propertyName, string stringValue, string regExp)
        {
            // Check match regular expression
            if (stringValue == null || (!string.IsNullOrEmpty(regExp) && !Regex.IsMatch(stringValue, regExp)))
            {
                AddError(propertyName, "Invalid string format.");
            }
        }

        private void CheckStringLength(string propertyName, string stringValue, Dictionary<int, int> ranges)
        {
            // Null text fails. Otherwise the length must lie in one of the ranges, and null or
            // empty ranges accept any length.
            if (stringValue == null || !CheckRanges(stringValue.Length, ranges))
            {
                AddError(propertyName, $"Invalid string length. Allowed length(s): {RangesToString(ranges)}.");
            }
        }

        private void InvalidHostName(string hostname)
        {
            // Always filed under StringValue, the key that the host-name branch validates.
            AddError(nameof(StringValue), $"{hostname} is not a valid hostname.");
        }

        /// <summary>
        /// Generate a user friendly string of the range values ready to use in the UI.
        /// </summary>
        /// <param name="ranges">A Dictionary with ranges: &lt;Min, Max&gt;</param>
        /// <returns>A user friendly string of the range values ready to use in the UI.</returns>
        public static string RangesToString(Dictionary<int, int> ranges)
        {
            StringBuilder builder = new StringBuilder();
            // Each pair is Min to Max, in dictionary order. A pair with equal ends prints one
            // number, and the others print Min – Max with non-breaking spaces; {3:3, 8:12}, for
            // example, gives 3, 8 – 12. Null ranges give an empty string.
            foreach (var range in ranges.NullAsEmpty())
            {
                if (builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(range.Key.ToStringInvariant());
                if (range.Key != range.Value)
                {
                    builder.Append("\u00A0–\u00A0"); // en dash
                    builder.Append(range.Value.ToStringInvariant());
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Check if a lengtgh is within one or more ranges.
        /// </summary>
        /// <param name="length">The string length to check.</param>
        /// <param name="ranges">A Dictionary with ranges: &lt;Min, Max&gt;</param>
        /// <returns>true if length is within one of the ranges or ranges parameter is empty or null, false if the length is outside </returns>
        public static bool CheckRanges(int length, Dictionary<int, int> ranges)
        {
            // Bounds are inclusive and any one range suffices; {3:3, 8:12} accepts lengths 3 and 8
            // through 12 but not 5. No ranges at all means no limit.
            return ranges == null || !ranges.Any() || ranges.NullAsEmpty().Any(range => length >= range.Key && length <= range.Value);
        }

        /// <summary>
        /// Dispose object
        /// </summary>
        public void Dispose()
        {
            // Since objects are bound to the UI we clean up the object so it can't get events from there any more.
            UnHookValidation();
        }

        /// <summary>
        /// One entry of a StringArray setting.
        /// </summary>
        public class StringArrayItem : ValidationObject
        {
            /// <summary>
            /// Id and Text are the two members written back to the stored JSON.
            /// </summary>
            private string id;
            public string Id { get { return id; } set { SetProperty(ref id, value); } }

            private string text;
            public string Text { get { return text; } set { SetProperty(ref text, value); } }

            /// <summary>
            /// Contains the stored text of the entry
            /// </summary>
            public string DbValue;

            /// <summary>
            /// Back reference set when the list is built; validation uses it to reach the array
            /// constraint and the owning setting's IsChanged.
            /// </summary>
            public ApplicationSettingModel SettingModel { get; set; }

            private bool isChanged;
            public bool IsChanged { get { return isChanged; } set { SetProperty(ref isChanged, value); } }

            /// <summary>
            /// Empties each property's error list in place and raises ErrorsChanged and HasErrors,
            /// the same way as the model's ClearAllErrors.
            /// </summary>
            internal void ClearAllErrors()
            {
                foreach (var validationError in this.ValidationErrors)
                {
                    validationError.Value.Clear();

                    RaiseErrorsChanged(validationError.Key);
                    OnPropertyChanged(nameof(this.HasErrors));
                }
            }
        }

        /// <summary>
        /// One checkbox of a CheckBoxArray setting.
        /// </summary>
        public class CheckBoxArrayItem : ValidationObject
        {
            private string label;
            public string Label { get { return label; } set { SetProperty(ref label, value); } }

            private bool isChecked;
            public bool IsChecked { get { return isChecked; } set { SetProperty(ref isChecked, value); } }

            /// <summary>
            /// Contains the stored checked state of the checkbox
            /// </summary>
            public bool DbValue;

            /// <summary>
            /// Back reference set when the checkbox list is built; validation uses it to update the
            /// owning setting's IsChanged.
            /// </summary>
            public ApplicationSettingModel SettingModel { get; set; }

            private bool isChanged;
            public bool IsChanged { get { return isChanged; } set { SetProperty(ref isChanged, value); } }

            /// <summary>
            /// Same clearing as StringArrayItem.ClearAllErrors.
            /// </summary>
            internal void ClearAllErrors()
            {
                foreach (var validationError in this.ValidationErrors)
                {
                    validationError.Value.Clear();

                    RaiseErrorsChanged(validationError.Key);
                    OnPropertyChanged(nameof(this.HasErrors));
                }
            }
        }
    }
}
