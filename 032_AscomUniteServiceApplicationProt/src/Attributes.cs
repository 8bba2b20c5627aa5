/*
 * Maps object properties to and from XML through attributes placed on the properties. Each
 * AsapPropertyAttribute subclass implements two methods: Build reads the property and writes XML
 * under a start node, and Parse reads XML and sets the property. Most subclasses derive from
 * AsapPathAttribute. It resolves a slash-separated Path, which is the property name when unset, to
 * one of four targets: a child element, a nested element, the current node ('.'), or an XML
 * attribute when the last segment starts with '@'. Section, list and attached attributes recurse
 * through UspDataUtils.BuildProperties and ParseProperties, so the attributes on a nested object's
 * own properties handle that object. Required turns a missing value into an exception in both
 * directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    /// <summary>
    /// Maps a property holding a nested object to a child element, whose contents come from that
    /// object's own attributed properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class AsapSectionAttribute : AsapPathAttribute
    {
        /// <summary>
        /// Writes nothing for a null optional value. Otherwise it creates the child element at the
        /// path and fills it from the nested object's properties.
        /// </summary>
        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            object content = prop.GetValue(obj);
            if (content == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                return;
            }
            // For a single-segment path, CreateItemNode appends a new element even if one already
            // exists. Along a multi-segment path it reuses existing elements.
            var section = (XElement)CreateItemNode(startNode, prop.Name);
            UspDataUtils.BuildProperties(section, content);
        }

        /// <summary>
        /// A missing optional section sets the property to null. A present section is parsed into a
        /// fresh instance, so the property type needs a public parameterless constructor.
        /// </summary>
        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            // GetItemNode already throws ArgumentException when a Required node is missing.
            var section = (XElement)GetItemNode(startNode, prop.Name);
            if (section == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                prop.SetValue(obj, null);
                return;
            }
            var objProp = Activator.CreateInstance(prop.PropertyType);
            UspDataUtils.ParseProperties(section, objProp);
            prop.SetValue(obj, objProp);
        }
    }

    /// <summary>
    /// Maps a property to text whose length must fall within MinLength..MaxLength inclusive. On
    /// write the length is taken from the ToString text, and on parse from the text as read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class AsapStringAttribute : AsapPathAttribute
    {
        /// <summary>
        /// The defaults allow any length: MinLength is 0 and MaxLength is int.MaxValue.
        /// </summary>
        public int MaxLength { get; set; } = int.MaxValue;
        public int MinLength { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            var content = prop.GetValue(obj);
            if (content == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                return;
            }
            // The length check uses the ToString text, but the object itself, not the checked
            // string, is handed to SetItemValue.
            var value = content.ToString();
            // Example: with MinLength 2 and MaxLength 4, 'ab' and 'abcd' pass, while 'a' and
            // 'abcde' throw.
            if (value.Length < MinLength || value.Length > MaxLength)
            {
                throw new ArgumentOutOfRangeException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + ", Value: '" + value + "'");
            }
            SetItemValue(startNode, content, prop.Name);
        }

        /// <summary>
        /// Absent text sets the property to null. GetItemValue has already thrown if a Required
        /// value is missing below existing parent elements.
        /// </summary>
        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            var value = GetItemValue(startNode, prop);
            if (value == null)
            {
                prop.SetValue(obj, null);
                return;
            }
            if (prop.PropertyType == typeof(string))
            {
                // The property is assigned before the length check, so when the exception is
                // thrown the object already holds the out-of-range text.
                prop.SetValue(obj, value);
                if (value.Length < MinLength || value.Length > MaxLength)
                {
                    throw new ArgumentOutOfRangeException(string.Format("The length of property {0} is outside allowed range ({1})", prop.Name, value.Length));
                }
            }
            else
            {
                // Non-string property types are built through a constructor that takes the text as
                // its single argument.
                var content = Activator.CreateInstance(prop.PropertyType, value);
                prop.SetValue(obj, content);
            }
        }
    }

    /// <summary>
    /// Maps an integral or enum property to decimal or lowercase hex text, with an inclusive
    /// Min..Max range. Default is omitted on write and restored on parse.
    /// </summary>
    class AsapNumberAttribute : AsapPathAttribute
    {
        internal enum NumberFormat
        {
            Dec,
            Hex
        }
        /// <summary>
        /// The value that Build writes as nothing when not Required, and that Parse gives back when
        /// the item is absent.
        /// </summary>
        public long Default { get; set; }

        public long Min { get; set; } = long.MinValue;

        public long Max { get; set; } = long.MaxValue;

        public NumberFormat Format { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            // Convert.ChangeType widens the property value to long; a null value or a value with
            // no conversion to long throws here.
            long content = (long)Convert.ChangeType(prop.GetValue(obj), typeof(long));

            // Skipping the Default loses nothing only because Parse substitutes Default for an
            // absent item. The Default is never range-checked here.
            if (content == Default && !Required)
                return;

            if (content < Min || content > Max)
            {
                throw new ArgumentOutOfRangeException(string.Format("The value for property {0} is outside allowed range ({1})", prop.Name, content));
            }

            string stringValue;
            switch (Format)
            {
                case NumberFormat.Dec:
                    stringValue = content.ToString();
                    break;
                case NumberFormat.Hex:
                    // Hex uses lowercase digits with no prefix, so 255 becomes 'ff'. A negative
                    // number gives its 16-digit two's-complement form, so -1 becomes
                    // 'ffffffffffffffff'.
                    stringValue = content.ToString("x");
                    break;
                default:
                    stringValue = content.ToString();
                    break;
            }

            SetItemValue(startNode, stringValue, prop.Name);
        }

        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            string text = GetItemValue(startNode, prop);
            // An absent item leaves Default in place, and that Default bypasses the range check
            // below.
            long longVal = Default;

            if (text != null)
            {
                try
                {
                    switch (Format)
                    {
                        case NumberFormat.Dec:
                            longVal = long.Parse(text);
                            break;
                        case NumberFormat.Hex:
                            // AllowHexSpecifier takes bare hex digits without a '0x' prefix, so
                            // 'ff' reads as 255 and '0xff' is a format error. Sixteen digits with
                            // the top bit set read back as a negative number, matching what Build
                            // writes.
                            longVal = long.Parse(text, System.Globalization.NumberStyles.AllowHexSpecifier);
                            break;
                    }
                }
                catch (FormatException)
                {
                    // Only FormatException is translated here. An OverflowException from
                    // long.Parse, for example on too many digits, passes through unchanged.
                    throw new ArgumentOutOfRangeException("The value for property " + prop.Name + " has invalid format (" + text + ")");
                }

                if (longVal < Min || longVal > Max)
                {
                    throw new ArgumentOutOfRangeException(string.Format("The value for property {0} is outside allowed range ({1})", prop.Name, longVal));
                }
            }

            // Example: on a byte property, text '7' within range is stored as the byte 7. A value
            // too large for the property type makes Convert.ChangeType throw OverflowException.
            object value = ToPropertyType(longVal, prop);
            prop.SetValue(obj, value);
        }

        /// <summary>
        /// Converts a parsed number to the property's type; an enum goes through Enum.ToObject,
        /// since Convert.ChangeType cannot produce one.
        /// </summary>
        protected static object ToPropertyType(long value, PropertyInfo prop)
        {
            return prop.PropertyType.IsEnum ? Enum.ToObject(prop.PropertyType, value) : Convert.ChangeType(value, prop.PropertyType);
        }
    }

    /// <summary>
    /// Marks an enum member with its wire name and with roles that AsapEnumAttribute consults.
    /// IsDefault marks the member used for an absent value, and IsNotSet a value that counts as
    /// missing when Required. IsUndefined marks the fallback for unrecognised text.
    /// </summary>
    class AsapEnumMemberAttribute : Attribute
    {
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public bool IsNotSet { get; set; }
        public bool IsUndefined { get; set; }
    }

    /// <summary>
    /// Maps an enum property to its member name, or to its AsapEnumMember Name, or, with
    /// SerializeAsNumber, to its integer value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class AsapEnumAttribute : AsapPathAttribute
    {
        public bool SerializeAsNumber { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            object value = prop.GetValue(obj);
            if (value == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                return;
            }
            // The member is looked up by name so that its AsapEnumMember attribute can be matched
            // against the lists UspDataUtils gathered per enum type at startup.
            string enumString = Enum.GetName(prop.PropertyType, value);
            Type type = prop.PropertyType;
            var memInfo = type.GetMember(enumString);

            AsapEnumMemberAttribute enumMemberAttribute = null;
            List<UspDataUtils.EnumMemberAttrValue> enumAttr;

            // An enum type with no attributed members has no entry, which leaves
            // enumMemberAttribute null and the plain member name in use.
            if (UspDataUtils.EnumMemberAttributesDict.TryGetValue(type, out enumAttr))
            {
                var memberAttr = enumAttr.FirstOrDefault(o => o.memberInfo == memInfo[0]);
                if (memberAttr != null)
                {
                    enumMemberAttribute = memberAttr.attribute;
                }
            }

            // A member marked IsNotSet is treated like a null value, so a Required property
            // holding it throws.
            if (Required && (enumMemberAttribute?.IsNotSet ?? false))
            {
                throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
            }

            if (SerializeAsNumber)
            {
                // The IsDefault member is not written unless Required, because parsing a missing
                // value gives it back.
                if (Required || !(enumMemberAttribute?.IsDefault ?? false))
                {
                    // Write the set value unless its enumMemberAttribute indicates to not write it
                    int intValue = (int)Convert.ChangeType(value, typeof(int));
                    // Example: a member with underlying value 3 is written as '3'.
                    // Convert.ChangeType to int throws OverflowException for values outside the
                    // int range.
                    SetItemValue(startNode, intValue, prop.Name);
                }
            }
            else
            {
                if (Required || !(enumMemberAttribute?.IsDefault ?? false))
                {
                    // A non-empty Name replaces the C# member name on the wire. Otherwise the
                    // member name from Enum.GetName is written.
                    if (!string.IsNullOrEmpty(enumMemberAttribute?.Name))
                    {
                        SetItemValue(startNode, enumMemberAttribute.Name, prop.Name);
                    }
                    else
                    {
                        SetItemValue(startNode, enumString, prop.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses Build. Wire names are mapped back to member names, an absent value falls back
        /// to the IsDefault member, and unrecognised text falls back to the IsUndefined member.
        /// </summary>
        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {

            string strValue = GetItemValue(startNode, prop);
            object value = null;

            Type type = prop.PropertyType;
            // Without attributed members the list stays null, and only the plain name or number
            // paths below apply.
            if (!UspDataUtils.EnumMemberAttributesDict.TryGetValue(type, out List<UspDataUtils.EnumMemberAttrValue> enumAttr))
            {
                enumAttr = null;
            }

            if (strValue == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                if (enumAttr != null)
                {
                    // If no member is marked IsDefault, value stays null when it is assigned to
                    // the property.
                    var memberAttr = enumAttr.FirstOrDefault(o => o.attribute.IsDefault);
                    if (memberAttr != null)
                    {
                        value = Enum.Parse(prop.PropertyType, memberAttr.memberInfo.Name);
                    }
                }
            }
            else
            {
                if (enumAttr != null)
                {
                    // Wire names are compared case-sensitively and replaced by the member name.
                    // Text that matches no Name passes unchanged to the parse below.
                    var memberAttr = enumAttr.FirstOrDefault(o => o.attribute.Name == strValue);
                    if (memberAttr != null)
                    {
                        strValue = memberAttr.memberInfo.Name;
                    }
                }
                if (SerializeAsNumber)
                {
                    // In number mode the text must be a decimal integer, and a FormatException
                    // from long.Parse propagates. Enum.ToObject accepts numbers that have no named
                    // member.
                    long lngValue = long.Parse(strValue);
                    value = Enum.ToObject(prop.PropertyType, lngValue);
                }
                else
                {
                    try
                    {
                        // The final true makes the member-name match case-insensitive. Enum.Parse
                        // also accepts numeric text and comma-separated names.
                        value = Enum.Parse(prop.PropertyType, strValue, true);
                    }
                    catch (ArgumentException)
                    {
                        if (enumAttr != null)
                        {
                            // Unrecognised text maps to the IsUndefined member when the enum has
                            // one. Otherwise the ArgumentOutOfRangeException below is thrown.
                            var memberAttr = enumAttr.FirstOrDefault(o => o.attribute.IsUndefined);
                            if (memberAttr != null)
                            {
                                value = Enum.Parse(prop.PropertyType, memberAttr.memberInfo.Name);
                            }
                        }

                        if (value == null)
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }
            prop.SetValue(obj, value);
        }

    }

    /// <summary>
    /// Maps a collection property to a container element holding one child per item, named
    /// ItemName. Each child holds either the item's text (TextContent) or the item's own attributed
    /// properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class AsapListAttribute : AsapPathAttribute
    {
        public string ItemName { get; set; }
        public bool TextContent { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            // A value that does not convert to IEnumerable<object> becomes null here and is
            // handled like an unset property.
            var content = prop.GetValue(obj) as IEnumerable<object>;
            if (content == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                return;
            }

            var root = (XElement)CreateItemNode((XElement)startNode, prop.Name);
            foreach (object item in content)
            {
                if (TextContent)
                {
                    // AddNode returns root itself when ItemName is empty, so items are then
                    // written straight into the container element.
                    UspDataUtils.AddNode(root, ItemName).SetValue(item.ToString());
                }
                else
                {
                    UspDataUtils.BuildProperties(UspDataUtils.AddNode(root, ItemName), item);
                }
            }
        }

        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            var listType = prop.PropertyType;
            // The property type must be generic, with the item type as its first type argument.
            var innerType = listType.GetGenericArguments()[0];
            IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(innerType));
            var root = (XElement)GetItemNode(startNode, prop.Name);
            if (root == null)
            {
                prop.SetValue(obj, null);
                return;
            }
            // Only direct children named ItemName are read; any other children of the container
            // are ignored.
            foreach (XElement element in root.Elements(ItemName))
            {
                if (TextContent)
                {
                    if (innerType == typeof(string))
                    {
                        list.Add(element.Value);
                    }
                    else
                    {
                        // Text items of a non-string type need a constructor taking one string.
                        var listItem = Activator.CreateInstance(innerType, element.Value);
                        list.Add(listItem);
                    }
                }
                else
                {
                    // Structured items need a parameterless constructor and are filled from their
                    // element by ParseProperties.
                    var listItem = Activator.CreateInstance(innerType);
                    UspDataUtils.ParseProperties(element, listItem);
                    list.Add(listItem);
                }
            }

            // The property's collection is constructed from the filled List<T>, for example
            // List<string> through its IEnumerable<string> constructor. The property therefore
            // gets a new instance on each parse.
            var listObject = Activator.CreateInstance(listType, list);
            prop.SetValue(obj, listObject);
        }
    }

    /// <summary>
    /// Maps a DateTime property to colon-separated date and time fields. On write the value is
    /// converted to UTC or to local time; on read it comes back with the matching kind.
    /// </summary>
    class AsapTimeAttribute : AsapPathAttribute
    {
        /// <summary>
        /// TwoDigitYear writes a two-digit year, then month, day, hour, minute and second, all
        /// colon-separated. FourDigitYear uses four year digits, and FourDigitYearWithMS adds three
        /// millisecond digits at the end.
        /// </summary>
        public enum TimeFormat
        {
            TwoDigitYear,
            FourDigitYear,
            FourDigitYearWithMS
        }

        public bool Utc { get; set; }
        public TimeFormat Format { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            object content = prop.GetValue(obj);
            if (content == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                return;
            }

            if (!(content is DateTime))
            {
                throw new ArgumentException();
            }

            var time = (DateTime)content;
            // DateTime.MinValue is handled as an unset time, which is the same value Parse
            // produces for an absent item.
            if (time == DateTime.MinValue)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                return;
            }
            // ToUniversalTime treats a value of Unspecified kind as local, and ToLocalTime treats
            // one as UTC, before converting.
            if (Utc)
                time = time.ToUniversalTime();
            else
                time = time.ToLocalTime();
            string str;
            switch (Format)
            {
                case TimeFormat.FourDigitYear:
                    // The backslashes escape each colon, so it is written literally rather than as
                    // the culture's time separator.
                    str = time.ToString("yyyy\\:MM\\:dd\\:HH\\:mm\\:ss");
                    break;
                case TimeFormat.FourDigitYearWithMS:
                    str = time.ToString("yyyy\\:MM\\:dd\\:HH\\:mm\\:ss\\:fff");
                    break;
                case TimeFormat.TwoDigitYear:
                    str = time.ToString("yy\\:MM\\:dd\\:HH\\:mm\\:ss");
                    break;
                default:
                    throw new ArgumentException();
            }
            SetItemValue(startNode, str, prop.Name);
        }

        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            var strVal = GetItemValue(startNode, prop);
            if (strVal == null)
            {
                // An absent item yields DateTime.MinValue, which Build in turn omits.
                prop.SetValue(obj, default(DateTime));
                return;
            }

            DateTime time;
            switch (Format)
            {
                case TimeFormat.FourDigitYear:
                    // With Utc the text is read as UTC and kept as UTC; otherwise it is read as
                    // local time. Text that does not match the layout exactly throws
                    // FormatException.
                    time = DateTime.ParseExact(strVal, "yyyy\\:MM\\:dd\\:HH\\:mm\\:ss", null, Utc ? (System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal) : System.Globalization.DateTimeStyles.AssumeLocal);
                    break;
                case TimeFormat.FourDigitYearWithMS:
                    time = DateTime.ParseExact(strVal, "yyyy\\:MM\\:dd\\:HH\\:mm\\:ss\\:fff", null, Utc ? (System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal) : System.Globalization.DateTimeStyles.AssumeLocal);
                    break;
                case TimeFormat.TwoDigitYear:
                    time = DateTime.ParseExact(strVal, "yy\\:MM\\:dd\\:HH\\:mm\\:ss", null, Utc ? (System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal) : System.Globalization.DateTimeStyles.AssumeLocal);
                    break;
                default:
                    throw new ArgumentException();
            }
            prop.SetValue(obj, time);
        }
    }

    /// <summary>
    /// Maps a bool property to the presence of an item: true writes Value at the path, and false
    /// writes nothing.
    /// </summary>
    class AsapFlagAttribute : AsapPathAttribute
    {
        public string Value { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            object item = prop.GetValue(obj);
            // Any non-bool value throws, including a null nullable bool.
            if (item is bool)
            {
                var isSet = (bool)item;
                if (isSet)
                {
                    // For an element path, a null Value creates an empty element.
                    SetItemValue(startNode, Value, prop.Name);
                }
            }
            else
            {
                throw new ArgumentException("Illegal type used for flag element");
            }
        }

        /// <summary>
        /// Parse only ever sets true. A missing or non-matching item leaves the property with
        /// whatever value it already had.
        /// </summary>
        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            XObject item = GetItemNode(startNode, prop.Name);

            if (_attribute)
            {
                var attribute = item as XAttribute;
                // An attribute counts only when its text equals Value exactly.
                if (attribute != null && Value == attribute.Value)
                {
                    prop.SetValue(obj, true);
                }
            }
            else
            {
                var element = item as XElement;
                if (element != null)
                {
                    // An element counts when its text equals Value, or when Value is null, in
                    // which case its presence alone sets the flag.
                    if (Value == null || Value == element.Value)
                    {
                        prop.SetValue(obj, true);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Extends the number mapping with one special value, FlagValue, which is written as an empty
    /// element and read back from empty text.
    /// </summary>
    class AsapNumberFlagAttribute : AsapNumberAttribute
    {
        public long FlagValue { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            // Equality with FlagValue is checked before Default, so FlagValue wins when the two
            // are equal and is written even when not Required.
            if ((long)Convert.ChangeType(prop.GetValue(obj), typeof(long)) == FlagValue)
            {
                // Null content makes SetItemValueInternal create an element path's element without
                // any text.
                SetItemValue(startNode, null, prop.Name);
            }
            else
            {
                base.Build(startNode, prop, obj);
            }
        }

        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            // An absent item yields Default without a range check, as in the base class.
            long value = Default;
            XObject item = GetItemNode(startNode, prop.Name);

            if (item != null)
            {
                string content;
                if (_attribute)
                {
                    // The cast follows the Path form: an '@' path gives an attribute, and any
                    // other path gives an element.
                    content = ((XAttribute)item).Value;
                }
                else
                {
                    content = ((XElement)item).Value;
                }
                // Parsing here follows Format, and the range is not checked for FlagValue.
                if (string.IsNullOrEmpty(content))
                {
                    value = FlagValue;
                }
                else
                {
                    // Unlike the base Parse, a FormatException or OverflowException from
                    // long.Parse is not wrapped here.
                    value = Format == NumberFormat.Hex ? long.Parse(content, System.Globalization.NumberStyles.AllowHexSpecifier) : long.Parse(content);
                    if (value < Min || value > Max)
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
            }

            object varValue = ToPropertyType(value, prop);
            prop.SetValue(obj, varValue);
        }
    }

    /// <summary>
    /// Names the protocol class a type implements. The name is a '+'-separated chain that
    /// UspDataUtils maps to types and turns into nested elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class AsapClassAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Stops UspDataUtils from walking past the marked type to its base types, and makes that
    /// type's property scan include inherited public properties instead. Derived types count as
    /// marked too, because the lookup reads the attribute with inheritance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class AsapNoInheritenceAttribute : Attribute
    {
    }

    /// <summary>
    /// Maps a property to a separate 'attached' child element, identified by class name, with the
    /// same nested layout as a top-level message.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class AsapAttachedAttribute : AsapPropertyAttribute
    {
        /// <summary>
        /// The class name to use. When null, it comes from the AsapClassAttribute of the runtime
        /// object on Build, and of the declared property type on Parse.
        /// </summary>
        public string Name { get; set; }

        internal override void Build(XContainer startNode, PropertyInfo prop, object obj)
        {
            object attachedObject = prop.GetValue(obj);

            if (attachedObject == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                return;
            }

            string nameToUse = Name;
            if (Name == null)
            {
                // First throws InvalidOperationException when the type has no AsapClassAttribute.
                nameToUse = (attachedObject.GetType().GetCustomAttributes(typeof(AsapClassAttribute)).First() as AsapClassAttribute).Name;
            }

            // Creates an 'attached' element with type and class attributes, plus one nested
            // element for each further '+' segment. It then fills the innermost element.
            var node = UspDataUtils.CreateInheritenceStructure(startNode, nameToUse, true);
            UspDataUtils.BuildProperties(node, attachedObject);
        }

        internal override void Parse(XElement startNode, PropertyInfo prop, object obj)
        {
            string nameToUse = Name;
            if (Name == null)
            {
                var classAttribute = prop.PropertyType.GetCustomAttributes(typeof(AsapClassAttribute)).First() as AsapClassAttribute;
                nameToUse = classAttribute.Name;
            }
            // SingleOrDefault throws when two attached elements carry the same class name.
            var node = startNode
                .Elements("attached")
                .SingleOrDefault(o => o.Attribute("class")?.Value == nameToUse);

            if (node == null)
            {
                if (Required)
                {
                    throw new ArgumentNullException("Object: " + obj.GetType().FullName + ", Property: " + prop.Name + " is mandatory but not set");
                }
                prop.SetValue(obj, null);
                return;
            }

            // The instance is created from the declared property type, so that type needs a
            // parameterless constructor.
            var attachedObject = Activator.CreateInstance(prop.PropertyType);
            UspDataUtils.ParseProperties(node, attachedObject);
            prop.SetValue(obj, attachedObject);
        }
    }

    /// <summary>
    /// Resolves the slash-separated location of a value relative to a start node. It also supplies
    /// the shared write, read and node-lookup helpers for its subclasses.
    /// </summary>
    abstract class AsapPathAttribute : AsapPropertyAttribute
    {
        /// <summary>
        /// _path holds Path with any '@' removed from its last segment, and _attribute records that
        /// the last segment names an XML attribute.
        /// </summary>
        protected string _path;
        protected bool _attribute;

        public string Path
        {
            get
            {
                return _path;
            }
            // Example: 'id' stays an element path, and '@id' becomes 'id' with _attribute set.
            // 'a/b/@id' becomes 'a/b/id' with _attribute set, while an '@' on an earlier segment
            // is left in the path.
            set
            {
                _path = value;
                _attribute = false;
                if (_path != null)
                {
                    if (_path.IndexOf('/') == -1)
                    {
                        if (_path.StartsWith("@"))
                        {
                            _attribute = true;
                            _path = _path.Substring(1);
                        }
                    }
                    else
                    {
                        var items = _path.Split('/');
                        if (items[items.Length - 1].StartsWith("@"))
                        {
                            _attribute = true;
                            items[items.Length - 1] = items[items.Length - 1].Substring(1);
                            _path = string.Join("/", items);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// When set, missing intermediate elements are created for an attribute path. Otherwise the
        /// attribute is skipped if its parent element does not exist.
        /// </summary>
        public bool ForceCreate { get; set; } = false;

        internal bool IsAttribute()
        {
            return _attribute;
        }

        /// <summary>
        /// Walks the path one segment per call. Each leading segment finds or creates a child
        /// element, and the last segment sets an attribute, the current node's text ('.') or a
        /// child element's text.
        /// </summary>
        void SetItemValueInternal(XContainer node, string path, object content)
        {
            int sep = path.IndexOf('/');
            if (sep == -1)
            {
                if (_attribute)
                {
                    var xatt = ((XElement)node).Attribute(path);
                    // An existing attribute is overwritten, so a repeated write replaces it rather
                    // than duplicating it.
                    if (xatt == null)
                    {
                        xatt = new XAttribute(path, content);
                        node.Add(xatt);
                    }
                    else
                    {
                        xatt.SetValue(content);
                    }
                }
                else if (path == ".")
                {
                    if (content != null)
                    {
                        ((XElement)node).SetValue(content);
                    }
                }
                else
                {
                    // An existing child element with the same name is reused, so writing twice to
                    // one path updates the first element rather than adding another.
                    var xelm = node.Element(path);
                    if (xelm == null)
                    {
                        xelm = new XElement(path);
                        node.Add(xelm);
                    }
                    if (content != null)
                    {
                        xelm.SetValue(content);
                    }
                }
            }
            else
            {
                // Recurse            
                string pathHead = path.Substring(0, sep);

                if (pathHead == ".")
                {
                    throw new ArgumentException("Using '.' in path only supported as last section");
                }

                var xelm = node.Element(pathHead);
                if (xelm == null)
                {
                    if (_attribute && !ForceCreate)
                    {
                        // If value does not exist and is attribute don't write default value as it is not needed
                        return;
                    }
                    xelm = new XElement(pathHead);
                    node.Add(xelm);
                }

                SetItemValueInternal(xelm, path.Substring(sep + 1), content);
            }
        }

        /// <summary>
        /// Uses Path when set, and otherwise the property name as a single-segment element path.
        /// </summary>
        internal void SetItemValue(XContainer startNode, object content, string propertyName)
        {
            string xpath = (Path != null) ? Path : propertyName;
            SetItemValueInternal(startNode, xpath, content);
        }

        /// <summary>
        /// Returns the text at the path, or null when the element or attribute is missing. A
        /// missing Required value throws only when every intermediate element exists, since a
        /// missing parent turns validParse false.
        /// </summary>
        internal string GetItemValue(XElement startNode, PropertyInfo propInfo)
        {
            string value = null;
            string strPath = (Path != null) ? Path : propInfo.Name;

            string[] sections = strPath.Split('/');
            bool validParse = true;

            if (strPath == ".") // Select the current node
            {
                value = startNode.Value;
            }
            else if (sections.Length == 1)
            {
                if (_attribute)
                {
                    value = startNode.Attribute(strPath)?.Value;
                }
                else
                {
                    value = startNode.Element(strPath)?.Value;
                }
            }
            else
            {
                foreach (string section in sections)
                {
                    if (section == sections[sections.Length - 1])
                    {
                        if (_attribute)
                        {
                            value = startNode.Attribute(section)?.Value;
                        }
                        else
                        {
                            value = startNode.Element(section)?.Value;
                        }
                    }
                    else
                    {
                        startNode = startNode.Element(section);
                        if (startNode == null)
                        {
                            validParse = false;
                            break;
                        }
                    }
                }
            }

            if (value == null && Required && validParse)
            {
                throw new ArgumentException("Missing mandatory property '" + propInfo.Name + "'");
            }

            return value;
        }

        /// <summary>
        /// Works like GetItemValue but returns the node itself. It returns null on a missing parent
        /// element, and throws ArgumentException for any missing Required node.
        /// </summary>
        internal XObject GetItemNode(XElement startNode, string propertyName)
        {
            XObject node = null;
            string strPath = (Path != null) ? Path : propertyName;



            string[] sections = strPath.Split('/');


            if (strPath == ".") // Select the current node
            {
                node = startNode;
            }
            else if (sections.Length == 1)
            {
                if (_attribute)
                {
                    node = startNode.Attribute(strPath);
                }
                else
                {
                    node = startNode.Element(strPath);
                }

            }
            else
            {
                foreach (string section in sections)
                {
                    if (section == sections[sections.Length - 1])
                    {
                        if (_attribute)
                        {
                            node = startNode.Attribute(section);
                        }
                        else
                        {
                            node = startNode.Element(section);
                        }
                    }
                    else
                    {
                        startNode = startNode.Element(section);
                        if (startNode == null)
                        {
                            break;
                        }
                    }
                }
            }

            if (node == null && Required)
            {
                throw new ArgumentException();
            }

            return node;
        }

        /// <summary>
        /// Returns the element that holds a structured value. That is the start node for '.', a
        /// newly appended element for a single segment, or the last element of a multi-segment
        /// path, reusing existing elements on the way.
        /// </summary>
        internal XContainer CreateItemNode(XContainer startNode, string propertyName)
        {
            string strPath = (Path != null) ? Path : propertyName;

            string[] sections = strPath.Split('/');
            if (sections.Length == 1)
            {
                if (_attribute)
                {
                    // A container cannot be an attribute, so a single-segment '@' path throws.
                    throw new ArgumentException();
                }
                if (strPath == ".") // Select the current node
                {
                    return startNode;
                }
                var newNode = new XElement(strPath);
                startNode.Add(newNode);
                return newNode;
            }

            foreach (string section in sections)
            {
                var node = startNode.Element(section);
                if (node == null)
                {
                    node = new XElement(section);
                    startNode.Add(node);
                }
                startNode = node;
            }
            return startNode;
        }
    }

    /// <summary>
    /// Base of every property mapping. UspDataUtils finds it on a property and calls Build to write
    /// or Parse to read, passing the property and the object that owns it.
    /// </summary>
    abstract class AsapPropertyAttribute : Attribute
    {
        internal abstract void Build(XContainer startNode, PropertyInfo prop, object obj);
        internal abstract void Parse(XElement startNode, PropertyInfo prop, object obj);

        /// <summary>
        /// Makes the subclasses and the path helpers turn a missing or unset value into an
        /// exception.
        /// </summary>
        public bool Required { get; set; }
    }
}
