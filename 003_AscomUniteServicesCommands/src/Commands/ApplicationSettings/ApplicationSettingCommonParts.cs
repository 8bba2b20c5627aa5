/*
 * Extends the lite add-or-update command with presentation metadata and constraint details for one
 * application setting. Each typed constructor forwards the application identifier, category key,
 * setting key and value to the matching base constructor and stores an optional description. The
 * parameterless constructor sets nothing. Alongside ConstraintType, separate specification
 * properties hold constraint details as dictionaries, a string collection or the nested classes
 * below. Each of these is a serialized member that may be left null.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands.ApplicationSettings
{
	[DataContract]
	public class ApplicationSettingCommonParts : ApplicationSettingAddOrUpdateLiteCommand
	{
		public ApplicationSettingCommonParts() { }

		/// <summary>
		/// The five value overloads differ only in the type of value they pass on, and storing that
		/// value is left to the base constructor.
		/// </summary>
		public ApplicationSettingCommonParts(Guid applicationIdentifier, string categoryKey, string settingKey,
			bool boolValue, string description = null) :
			base(applicationIdentifier, categoryKey, settingKey, boolValue)
		{
			this.Description = description;
		}

		public ApplicationSettingCommonParts(Guid applicationIdentifier, string categoryKey, string settingKey,
			int intValue, string description = null) :
			base(applicationIdentifier, categoryKey, settingKey, intValue)
		{
			this.Description = description;
		}

		public ApplicationSettingCommonParts(Guid applicationIdentifier, string categoryKey, string settingKey,
			string stringValue, string description = null) :
			base(applicationIdentifier, categoryKey, settingKey, stringValue)
		{
			this.Description = description;
		}

		public ApplicationSettingCommonParts(Guid applicationIdentifier, string categoryKey, string settingKey,
			DateTime dateTimeValue, string description = null) :
			base(applicationIdentifier, categoryKey, settingKey, dateTimeValue)
		{
			this.Description = description;
		}

		public ApplicationSettingCommonParts(Guid applicationIdentifier, string categoryKey, string settingKey,
			TimeSpan timeSpanValue, string description = null) :
			base(applicationIdentifier, categoryKey, settingKey, timeSpanValue)
		{
			this.Description = description;
		}

		/// <summary>
		/// The typed constructors set only this member of this class. Hidden, ReadOnly, SortOrder
		/// and the rest keep their defaults of false, 0 or null until assigned.
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public bool Hidden { get; set; }

		[DataMember]
		public bool ReadOnly { get; set; }

		[DataMember]
		public int SortOrder { get; set; }

		[DataMember]
		public string HelpText { get; set; }

		[DataMember]
		public string GroupHeader { get; set; }

		/// <summary>
		/// Held as a string whatever type the setting's own value has.
		/// </summary>
		[DataMember]
		public string DefaultValue { get; set; }

		[DataMember]
		public bool Advanced { get; set; }

		[DataMember]
		public string Visibilities { get; set; }

		[DataMember]
		public string No_Visibilities { get; set; }

		[DataMember]
		public ApplicationSettingConstraintTypeEnum ConstraintType { get; set; }

		/// <summary>
		/// The nested constraint classes carry no DataContract or DataMember attributes. Data
		/// contract serialization then treats each as a plain type and includes its public
		/// read-write properties.
		/// </summary>
		public class RegExpConstraint
		{
			public string RegExp { get; set; }

			public Dictionary<int, int> Ranges { get; set; }
		}

		[DataMember]
		public RegExpConstraint RegExpConstraintSpecification { get; set; }

		[DataMember]
		public Dictionary<string, string> EnumConstraintSpecification { get; set; }

		[DataMember]
		public Dictionary<int, int> RangesConstraintSpecification { get; set; }

		[DataMember]
		public ICollection<string> CheckBoxArrayConstraintSpecification { get; set; }

		public class StringArrayConstraint
		{
			public string StringName { get; set; }

			public int MinLength { get; set; }

			public int MaxLength { get; set; }

			public string RegExp { get; set; }

			public Dictionary<int, int> Ranges { get; set; }
		}

		[DataMember]
		public StringArrayConstraint StringArrayConstraintSpecification { get; set; }

		/// <summary>
		/// Differs from StringArrayConstraint only by JsonStringType in place of StringName; the
		/// length, RegExp and Ranges members are the same.
		/// </summary>
		public class JsonStringArrayConstraint
		{
			public int MinLength { get; set; }

			public int MaxLength { get; set; }

			public string RegExp { get; set; }

			public Dictionary<int, int> Ranges { get; set; }

			public ApplicationSettingJsonStringTypeEnum JsonStringType { get; set; }
		}

		[DataMember]
		public JsonStringArrayConstraint JsonStringArrayConstraintSpecification { get; set; }

		/// <summary>
		/// Unlike the other nested classes, this one has no length bounds or ranges, only line
		/// count, type, schema details and display flags.
		/// </summary>
		public class MultilineConstraint
		{
			public int NumberOfLines { get; set; }

			public ApplicationSettingMultilineTypeEnum MultilineType { get; set; }

			public string Schema { get; set; }

			public string RootElementName { get; set; }

			public bool IsSecret { get; set; }

			public bool AllowUpload { get; set; }

			public bool HideTextBox { get; set; }
		}

		[DataMember]
		public MultilineConstraint MultilineConstraintSpecification { get; set; }

		public class ObjectArrayConstraint
		{
			public string ObjectType { get; set; }

			public int MinLength { get; set; }

			public int MaxLength { get; set; }

			/// <summary>
			/// True when a maximum is set and exceeds the minimum. For example, MinLength 1 with
			/// MaxLength 5 gives true, MinLength 3 with MaxLength 3 gives false, and MaxLength 0
			/// gives false for any minimum. The property is computed and has no setter.
			/// </summary>
			public bool IsDynamic => MaxLength != 0 && MinLength < MaxLength;

			public string LinkTextFormat { get; set; }
		}

		[DataMember]
		public ObjectArrayConstraint ObjectArrayConstraintSpecification { get; set; }
	}
}
