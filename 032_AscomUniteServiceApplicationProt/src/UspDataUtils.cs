/*
 * Builds reflection caches once from every type in the assembly containing Usp, and drives the
 * attribute-based XML mapping over them. The static constructor records class names, enum member
 * attributes and, per type, the attributed properties keyed by their path. CreateInstance picks a
 * type from an element's class name. BuildProperties and ParseProperties walk an object's type
 * chain, calling each property attribute's Build or Parse. CreateInheritenceStructure produces the
 * nested element layout that this walk expects, one element per '+' segment of a class name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace Ascom.Unite.ServiceApplicationProtocol
{

    internal static class UspDataUtils
    {
        /// <summary>
        /// Pairs a property with the mapping attribute found on it.
        /// </summary>
        private class propertyAttributeInfo
        {
            public PropertyInfo propInfo;
            public AsapPropertyAttribute attribute;
        }

        /// <summary>
        /// Maps each type to its attributed properties, keyed by Path, attached Name or property
        /// name. A later property with the same key replaces an earlier one, so only one of them is
        /// mapped.
        /// </summary>
        private static Dictionary<Type, Dictionary<string, propertyAttributeInfo>> _typetoPropertyMap = new Dictionary<Type, Dictionary<string, propertyAttributeInfo>>();
        /// <summary>
        /// Maps class names to types and types back to their AsapClassAttribute; both are filled
        /// once in the static constructor.
        /// </summary>
        private static Dictionary<string, Type> _classNameToTypeMap = new Dictionary<string, Type>();
        private static Dictionary<Type, AsapClassAttribute> _typeToClassNameMap = new Dictionary<Type, AsapClassAttribute>();
        private static HashSet<Type> _noInheritanceClassSet = new HashSet<Type>();

        /// <summary>
        /// Maps each enum type to the members carrying AsapEnumMemberAttribute. Enums without any
        /// such member have no entry.
        /// </summary>
        public static Dictionary<Type, List<EnumMemberAttrValue>> EnumMemberAttributesDict = new Dictionary<Type, List<EnumMemberAttrValue>>();
        public class EnumMemberAttrValue
        {
            public MemberInfo memberInfo;
            public AsapEnumMemberAttribute attribute;
        }

        /// <summary>
        /// Returns null for a type without its own AsapClassAttribute; a name declared on a base
        /// class is not found this way.
        /// </summary>
        internal static string GetClassNameFromType(Type type)
        {
            AsapClassAttribute attrib;
            if (_typeToClassNameMap.TryGetValue(type, out attrib))
                return attrib.Name;

            return null;
        }

        static UspDataUtils()
        {
            // Only this one assembly is scanned, so attributed types in other assemblies are never
            // registered.
            var allClasses = typeof(Usp).Assembly.GetTypes();
            foreach(var t in allClasses)
            {
                // Reading with inherit false means a derived class has a name only if it declares
                // its own AsapClassAttribute. A duplicate name maps to the last type scanned.
                var uspClass = t.GetCustomAttribute<AsapClassAttribute>(false);
                if (uspClass != null)
                {
                    _classNameToTypeMap[uspClass.Name] = t;
                    _typeToClassNameMap[t] = uspClass;
                }

                if (t.IsEnum)
                {
                    var enumAttribList = new List<EnumMemberAttrValue>();
                    foreach (var member in t.GetMembers())
                    {
                        var enumMemberAttrib =
                            member.GetCustomAttribute<AsapEnumMemberAttribute>(false);
                        if (enumMemberAttrib != null)
                        {
                            enumAttribList.Add(new EnumMemberAttrValue { attribute = enumMemberAttrib, memberInfo = member });
                        }
                    }
                    if (enumAttribList.Count > 0 )
                        EnumMemberAttributesDict[t] = enumAttribList;
                }

                var noInherit = t.GetCustomAttribute<AsapNoInheritenceAttribute>(true);
                if (noInherit != null)
                {
                    _noInheritanceClassSet.Add(t);
                }
                // Marked types scan all public instance properties, including inherited ones,
                // because the walk stops at them. Other types take only their own declared
                // properties and leave base properties to the base type's entry.
                var attribProps =
                    t.GetProperties(
                        (noInherit != null ? BindingFlags.Default : BindingFlags.DeclaredOnly) | BindingFlags.Public |
                        BindingFlags.Instance);
                var propToAttrib = new Dictionary<string, propertyAttributeInfo>();
                foreach (var prop in attribProps)
                {
                    var attrib = prop.GetCustomAttribute<AsapPropertyAttribute>(false);
                    if (attrib != null)
                    {
                        string propName = prop.Name;
                        switch (attrib)
                        {
                            case AsapPathAttribute path when !string.IsNullOrEmpty(path.Path):
                                propName = path.Path;
                                break;
                            case AsapAttachedAttribute attachedAttrib when !string.IsNullOrEmpty(attachedAttrib.Name):
                                propName = attachedAttrib.Name;
                                break;
                        }

                        propToAttrib[propName] = new propertyAttributeInfo { attribute = attrib, propInfo = prop };
                    }

                }

                if (propToAttrib.Count > 0)
                    _typetoPropertyMap[t] = propToAttrib;
            }
        }

        internal static AsapClassAttribute GetClassAttribute(Type type)
        {
            AsapClassAttribute attrib;
            if (_typeToClassNameMap.TryGetValue(type, out attrib))
                return attrib;

            return null;
        }

        /// <summary>
        /// Example: for class 'A+B+C' it tries 'A+B+C', then 'A+B', then 'A', so an unregistered
        /// subclass falls back to its nearest registered base. The result is null if the matched
        /// type is not a Usp.
        /// </summary>
        internal static Usp CreateInstance(XElement element)
        {
            var uspClass = element.Attribute("class")?.Value;
            if (uspClass == null)
                throw new UspClassNotFoundException("Unable to find usp class header");

            while (true)
            {
                if (_classNameToTypeMap.TryGetValue(uspClass, out Type t))
                    return Activator.CreateInstance(t) as Usp;

                int index = uspClass.LastIndexOf('+');
                if (index == -1)
                    throw new UspClassNotFoundException("Unable to find class implementing the asap class '" +
                                                        element.Attribute("class").Value +
                                                        "' or any of its base classes");
                uspClass = uspClass.Substring(0, index);
            }
        }

        /// <summary>
        /// Writes all element-mapped properties of a type level before its attribute-mapped ones,
        /// because an attribute whose parent element is missing is skipped unless ForceCreate is
        /// set. Attached objects are written last.
        /// </summary>
        internal static void BuildProperties(XElement startElement, object obj)
        {
            var type = obj.GetType();

            while (type != typeof(object))
            {
                if (_typetoPropertyMap.TryGetValue(type, out Dictionary<string, propertyAttributeInfo> propInfoDict))
                {
                    foreach (var value in propInfoDict)
                    {
                        if (value.Value.attribute is AsapPathAttribute asapPathAttrib)
                        {
                            if (!asapPathAttrib.IsAttribute())
                            {
                                asapPathAttrib.Build(startElement, value.Value.propInfo, obj);
                            }
                        }
                    }
                    foreach (var value in propInfoDict)
                        if (value.Value.attribute is AsapPathAttribute asapPathAttrib)
                        {
                            if (asapPathAttrib.IsAttribute())
                            {
                                asapPathAttrib.Build(startElement, value.Value.propInfo, obj);
                            }
                        }

                    foreach (var value in propInfoDict)
                    {
                        if (value.Value.attribute is AsapAttachedAttribute attached)
                        {
                            attached.Build(startElement, value.Value.propInfo, obj);
                        }
                    }
                }

                // Example: for class 'A+B+C' with a type chain that mirrors it down to Usp, the C
                // element gets the most derived properties and B the next base's. The root element
                // gets the rest, since startElement stays put once the next base is Usp.
                if (_noInheritanceClassSet.Contains(type))
                    break;
                type = type.BaseType;
                if (type != typeof(Usp))
                    startElement = startElement?.Parent;
            }
        }

        /// <summary>
        /// A null or empty name adds nothing and returns the start node, so callers can write
        /// straight into it.
        /// </summary>
        internal static XElement AddNode(XElement startNode, string name)
        {
            if (string.IsNullOrEmpty(name))
                return startNode;

            XElement value = new XElement(name);
            startNode.Add(value);
            return value;
        }

        /// <summary>
        /// Mirrors BuildProperties' walk up the type chain and the parent elements, calling Parse
        /// for every mapped property. No element-before-attribute ordering is needed, since reading
        /// creates no nodes.
        /// </summary>
        internal static void ParseProperties(XElement startElement, object obj)
        {
            var type = obj.GetType();

            while (type != typeof(object))
            {
                if (_typetoPropertyMap.TryGetValue(type,
                    out Dictionary<string, propertyAttributeInfo> propInfoDict))
                {
                    foreach (var value in propInfoDict)
                    {
                        value.Value.attribute.Parse(startElement, value.Value.propInfo, obj);
                    }
                }

                if (_noInheritanceClassSet.Contains(type))
                    break;
                type = type.BaseType;
                if (type != typeof(Usp))
                    startElement = startElement?.Parent;
            }
        }

        /// <summary>
        /// The root element itself stands for the first class-name segment, and each later segment
        /// becomes a child element typed 'class'. Example: 'A+B' gives a USP element of type
        /// message with class 'A+B' and a child B of type class, and B is returned.
        /// </summary>
        internal static XElement CreateInheritenceStructure(XContainer rootElement, string uspClass, bool isAttached)
        {
            XElement uspElement;
            if (isAttached)
                uspElement = new XElement("attached");
            else
                uspElement = new XElement("USP");
            rootElement.Add(uspElement);

            uspElement.SetAttributeValue("type", "message");
            uspElement.SetAttributeValue("class", uspClass);
            var uspClassSplit = uspClass.Split(new[] { '+' });
            XElement currentElement = uspElement;
            for (int i = 1; i < uspClassSplit.Length; i++)
            {
                var nextElement = new XElement(uspClassSplit[i]);
                nextElement.SetAttributeValue("type", "class");
                currentElement.Add(nextElement);
                currentElement = nextElement;
            }

            return currentElement;
        }

        /// <summary>
        /// Returns the first attribute of type T on the enum member named by the value, or null
        /// when that member has none.
        /// </summary>
        internal static T GetAttributeOfType<T>(this Enum enumVal) where T : Attribute
        {
            var type = enumVal.GetType();
            var memInfo = type.GetMember(enumVal.ToString());
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }
    }
}
