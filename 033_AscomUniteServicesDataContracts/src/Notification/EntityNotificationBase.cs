/*
 * Base class for notifications. It stores a topic, an optional content string, a JSON snapshot of
 * the notification and the originator id. Encode and Parse form a text codec that uses the
 * invariant culture: fields of a tuple are joined by commas, the tuples in a list by semicolons,
 * and int sequences by semicolons. Tuple parsing runs through Invoke, so a failure there surfaces
 * as NotificationDataParseException. The derived constructors shown assign their own properties
 * and then call JsonifyMe, which captures the whole object into JsonContent. UnJsonify and
 * UnJsonifyJsonContent rebuild objects from that JSON, writing through non-public setters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace Ascom.Unite.Services.DataContracts.Notification
{
    public abstract class EntityNotificationBase : IEntityNotification
    {
        /// <summary>
        /// Leaves JsonContent null. A subclass fills it by calling JsonifyMe once its own
        /// properties are set, because the snapshot only reflects values that exist at the time of
        /// the call.
        /// </summary>
        protected EntityNotificationBase(string topic, string content = null)
        {
            Topic = topic;
            Content = content;
        }

        public string Topic { get; protected set; }

        public string Content { get; protected set; }

        /// <summary>
        /// JsonContent is a serialized property itself. On the first JsonifyMe call it is still
        /// null, so the stored JSON carries a null JsonContent entry, which UnJsonifyJsonContent
        /// later fills in.
        /// </summary>
        public string JsonContent { get; protected set; }

        /// <summary>
        /// UnJsonify overwrites any OriginatorId read from the JSON with the value from the
        /// NotificationData envelope.
        /// </summary>
        public string OriginatorId { get; set; }

        #region Parsing

        /// <summary>
        /// Picks the parser by exact type match, so nullable or derived types fall through to the
        /// ArgumentException. Each branch boxes the result and unboxes it to T, which is required
        /// because T is not constrained.
        /// </summary>
        protected static T Parse<T>(string value)
        {
            var t = typeof(T);

            if (t == typeof(int))
            {
                return (T)(object)int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture); //never use local parsing!
            }

            if (t == typeof(int[]))
            {
                // Null or empty input yields an empty array. This matches Encode, where an empty
                // int sequence joins to "".
                if (string.IsNullOrEmpty(value))
                {
                    return (T)(object)Array.Empty<int>();
                }

                // Elements are split on ';' so that an int array can sit inside one
                // comma-separated tuple field. For example, "1;2" becomes [1, 2], and Encode(5,
                // new[] { 1, 2 }) gives "5,1;2".
                return (T)(object)value.Split(';').Select(Parse<int>).ToArray();
            }

            if (t == typeof(string))
            {
                return (T)(object)value;
            }

            if (t == typeof(byte[]))
            {
                // Base64 is the inverse of the byte[] branch in Encode. Malformed input throws
                // FormatException.
                return (T)(object)Convert.FromBase64String(value);
            }

            if (t == typeof(bool))
            {
                // bool.Parse ignores case, so the "True" and "False" that Encode writes
                // round-trip.
                return (T)(object)bool.Parse(value);
            }

            if (t == typeof(Guid))
            {
                return (T)(object)Guid.Parse(value);
            }

            // TimeSpan uses the current culture here, while DateTime is read back with its kind
            // kept, matching the round-trip "O" format that Encode writes.
            if (t == typeof(DateTime))
            {
                return (T)(object)DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            if (t == typeof(TimeSpan))
            {
                return (T)(object)TimeSpan.Parse(value);
            }

            throw new ArgumentException($"The type {t} is not supported by the notification parser!");
        }

        /// <summary>
        /// The content must split on ',' into exactly two parts. For example, "12,True" parsed as
        /// &lt;int, bool&gt; gives (12, true), while "12" or "1,2,3" hits the ArgumentException.
        /// Invoke rewraps that exception with typeName. Comma-separated values in the content shift
        /// the split.
        /// </summary>
        protected static Tuple<T1, T2> Parse<T1, T2>(string content, string typeName)
        {
            return Invoke(
                () =>
                {
                    var strings = content.Split(',');
                    if (strings.Length == 2)
                    {
                        var value1 = Parse<T1>(strings[0]);
                        var value2 = Parse<T2>(strings[1]);
                        return Tuple.Create(value1, value2);
                    }

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Error trying to parse tuple of two values {0}.", content));
                }, content, typeName);
        }

        /// <summary>
        /// Same scheme as the pair version, with exactly three comma-separated fields.
        /// </summary>
        protected static Tuple<T1, T2, T3> Parse<T1, T2, T3>(string content, string typeName)
        {
            return Invoke(
                () =>
                {
                    var strings = content.Split(',');
                    if (strings.Length == 3)
                    {
                        var value1 = Parse<T1>(strings[0]);
                        var value2 = Parse<T2>(strings[1]);
                        var value3 = Parse<T3>(strings[2]);
                        return Tuple.Create(value1, value2, value3);
                    }

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Error trying to parse tuple of three values {0}.", content));
                }, content, typeName);
        }

        /// <summary>
        /// Same scheme, with exactly four comma-separated fields.
        /// </summary>
        protected static Tuple<T1, T2, T3, T4> Parse<T1, T2, T3, T4>(string content, string typeName)
        {
            return Invoke(
                () =>
                {
                    var strings = content.Split(',');
                    if (strings.Length == 4)
                    {
                        var value1 = Parse<T1>(strings[0]);
                        var value2 = Parse<T2>(strings[1]);
                        var value3 = Parse<T3>(strings[2]);
                        var value4 = Parse<T4>(strings[3]);
                        return Tuple.Create(value1, value2, value3, value4);
                    }

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Error trying to parse tuple of four values {0}.", content));
                }, content, typeName);
        }

        /// <summary>
        /// Same scheme, with exactly five comma-separated fields.
        /// </summary>
        protected static Tuple<T1, T2, T3, T4, T5> Parse<T1, T2, T3, T4, T5>(string content, string typeName)
        {
            return Invoke(
                () =>
                {
                    var strings = content.Split(',');
                    if (strings.Length == 5)
                    {
                        var value1 = Parse<T1>(strings[0]);
                        var value2 = Parse<T2>(strings[1]);
                        var value3 = Parse<T3>(strings[2]);
                        var value4 = Parse<T4>(strings[3]);
                        var value5 = Parse<T5>(strings[4]);
                        return Tuple.Create(value1, value2, value3, value4, value5);
                    }

                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Error trying to parse tuple of five values {0}.", content));
                }, content, typeName);
        }

        /// <summary>
        /// Same scheme with six fields. Here the count is checked up front before any element is
        /// parsed.
        /// </summary>
        protected static Tuple<T1, T2, T3, T4, T5, T6> Parse<T1, T2, T3, T4, T5, T6>(string content, string typeName)
        {
            return Invoke(
                () =>
                {
                    var strings = content.Split(',');
                    if (strings.Length != 6)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Error trying to parse tuple of six values {0}.", content));
                    }

                    var value1 = Parse<T1>(strings[0]);
                    var value2 = Parse<T2>(strings[1]);
                    var value3 = Parse<T3>(strings[2]);
                    var value4 = Parse<T4>(strings[3]);
                    var value5 = Parse<T5>(strings[4]);
                    var value6 = Parse<T6>(strings[5]);

                    return Tuple.Create(value1, value2, value3, value4, value5, value6);
                }, content, typeName);
        }

        /// <summary>
        /// Seven fields; the tuple with the most fields this codec supports.
        /// </summary>
        protected static Tuple<T1, T2, T3, T4, T5, T6, T7> Parse<T1, T2, T3, T4, T5, T6, T7>(string content, string typeName)
        {
            return Invoke(
                () =>
                {
                    var strings = content.Split(',');
                    if (strings.Length != 7)
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Error trying to parse tuple of seven values {0}.", content));
                    }

                    var value1 = Parse<T1>(strings[0]);
                    var value2 = Parse<T2>(strings[1]);
                    var value3 = Parse<T3>(strings[2]);
                    var value4 = Parse<T4>(strings[3]);
                    var value5 = Parse<T5>(strings[4]);
                    var value6 = Parse<T6>(strings[5]);
                    var value7 = Parse<T7>(strings[6]);

                    return Tuple.Create(value1, value2, value3, value4, value5, value6, value7);
                }, content, typeName);
        }

        /// <summary>
        /// Returns a deferred Select. Element parse errors appear only when the result is
        /// enumerated, and they are not wrapped by Invoke. Null or empty content gives an empty
        /// sequence.
        /// </summary>
        protected static IEnumerable<T> ParseList<T>(string content, string typeName)
        {
            if (string.IsNullOrEmpty(content))
            {
                return Enumerable.Empty<T>();
            }

            return content.Split(',').Select(Parse<T>);
        }

        /// <summary>
        /// Items are separated by ';' and each item is a comma pair. For example, "1,True;2,False"
        /// gives two tuples. Each item goes through Parse&lt;T1, T2&gt;, so its failures are
        /// wrapped.
        /// </summary>
        protected static IEnumerable<Tuple<T1, T2>> ParseList<T1, T2>(string content, string typeName)
        {
            if (string.IsNullOrEmpty(content))
            {
                return Enumerable.Empty<Tuple<T1, T2>>();
            }

            return content.Split(';').Select(str => Parse<T1, T2>(str, typeName));
        }

        /// <summary>
        /// Same layout as the pair list, with three fields per item.
        /// </summary>
        protected static IEnumerable<Tuple<T1, T2, T3>> ParseList<T1, T2, T3>(string content, string typeName)
        {
            if (string.IsNullOrEmpty(content))
            {
                return Enumerable.Empty<Tuple<T1, T2, T3>>();
            }

            return content.Split(';').Select(str => Parse<T1, T2, T3>(str, typeName));
        }

        #endregion Parsing

        #region Encoding

        /// <summary>
        /// byte[] and the scalar types are matched on the static type T. The IEnumerable&lt;int&gt;
        /// branch instead tests the runtime value, so int[] and List&lt;int&gt; both match, but a
        /// null value does not match and ends in the ArgumentException.
        /// </summary>
        protected static string Encode<T>(T item)
        {
            var t = typeof(T);
            if (t == typeof(byte[]))
            {
                return Convert.ToBase64String((byte[])(object)item);
            }

            if (t == typeof(int) || t == typeof(bool) || t == typeof(string) || t == typeof(Guid) || t == typeof(TimeSpan))
            {
                // Invariant formatting keeps the text culture-neutral. A null string formats as
                // "".
                return string.Format(CultureInfo.InvariantCulture, "{0}", item);
            }

            if (t == typeof(DateTime))
            {
                // The "O" round-trip format keeps full precision and the DateTimeKind, which Parse
                // restores with RoundtripKind.
                return Convert.ToDateTime(item).ToString("O", CultureInfo.InvariantCulture);
            }

            if (item is IEnumerable<int> itemEnumerableInt)
            {
                // Each int is encoded with ';' between them, giving for example "3;7", which
                // Parse<int[]> splits back.
                return string.Join(";", itemEnumerableInt.Select(value => Encode(value)));
            }

            throw new ArgumentException($"The type {t} is not supported by the notification encoder!");
        }

        protected static string Encode<T1, T2>(T1 value1, T2 value2)
        {
            // Fields are joined with ',' and read back by the matching Parse overload. Each field
            // is encoded by the single-value Encode, so unsupported types throw there.
            return $"{Encode(value1)},{Encode(value2)}";
        }

        protected static string Encode<T1, T2, T3>(T1 value1, T2 value2, T3 value3)
        {
            return $"{Encode(value1)},{Encode(value2)},{Encode(value3)}";
        }

        protected static string Encode<T1, T2, T3, T4>(T1 value1, T2 value2, T3 value3, T4 value4)
        {
            return $"{Encode(value1)},{Encode(value2)},{Encode(value3)},{Encode(value4)}";
        }

        protected static string Encode<T1, T2, T3, T4, T5>(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5)
        {
            return $"{Encode(value1)},{Encode(value2)},{Encode(value3)},{Encode(value4)},{Encode(value5)}";
        }

        protected static string Encode<T1, T2, T3, T4, T5, T6>(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6)
        {
            return $"{Encode(value1)},{Encode(value2)},{Encode(value3)},{Encode(value4)},{Encode(value5)},{Encode(value6)}";
        }

        protected static string Encode<T1, T2, T3, T4, T5, T6, T7>(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6, T7 value7)
        {
            return $"{Encode(value1)},{Encode(value2)},{Encode(value3)},{Encode(value4)},{Encode(value5)},{Encode(value6)},{Encode(value7)}";
        }

        /// <summary>
        /// Items are joined with ','. This is the inverse of ParseList&lt;T&gt;, and an empty list
        /// gives "".
        /// </summary>
        protected static string EncodeList<T>(IEnumerable<T> list)
        {
            return string.Join(",", list.Select(value => Encode(value)));
        }

        /// <summary>
        /// Pairs are joined with ';' and the fields inside each pair with ','. This is the inverse
        /// of ParseList&lt;T1, T2&gt;.
        /// </summary>
        protected static string EncodeList<T1, T2>(IEnumerable<Tuple<T1, T2>> list)
        {
            return string.Join(";", list.Select(value => Encode(value.Item1, value.Item2)));
        }

        protected static string EncodeList<T1, T2, T3>(IEnumerable<Tuple<T1, T2, T3>> list)
        {
            return string.Join(";", list.Select(value => Encode(value.Item1, value.Item2, value.Item3)));
        }

        #endregion Encoding

        /// <summary>
        /// Prefixes the data with "identifier:". For example, identifier "X" and data "5" give
        /// "X:5". TrimSerializationIdentifier strips the prefix again.
        /// </summary>
        protected static string AddSerializationIdentifier(string identifier, string data)
        {
            return $"{identifier}:{data}";
        }

        /// <summary>
        /// Serializes with the runtime type so subclass properties are included.
        /// TypeNameHandling.Auto writes $type only where a value's actual type differs from its
        /// declared type. Nothing happens when Topic is empty, so JsonContent stays null.
        /// </summary>
        protected void JsonifyMe()
        {
            if (!string.IsNullOrEmpty(Topic))
            {
                JsonContent = JsonConvert.SerializeObject(this, GetType(), new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.Auto
                });
            }
        }

        /// <summary>
        /// Rebuilds a notification from the raw JSON. The binder limits which $type names may be
        /// instantiated, and the resolver lets properties with private setters be filled.
        /// </summary>
        internal static IEntityNotification UnJsonifyJsonContent(string jsonContent)
        {
            //IMPORTANT: Never change JsonContent name, as EntityNotificationBase is abstract class
            const string JsonContentName = nameof(EntityNotificationBase.JsonContent);
            var jObject = JObject.Parse(jsonContent);

            // If the JSON carries no JsonContent, which is the case for text written by JsonifyMe,
            // the raw text is injected so the rebuilt object holds its own JSON.
            if (string.IsNullOrEmpty(jObject[JsonContentName]?.ToString()))
            {
                jObject[JsonContentName] = jsonContent;
            }

            var serializerSettings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                ContractResolver = new IncludePrivateJsonDefaultContractResolver(),
                SerializationBinder = new NotificationSerializationBinder()
            };

            // The 'as' cast yields null, rather than throwing, when the deserialized object does
            // not implement IEntityNotification.
            return JsonConvert.DeserializeObject(jObject.ToString(), serializerSettings) as IEntityNotification;
        }

        /// <summary>
        /// The target type is given by T, so no type names or binder are used here.
        /// </summary>
        public static T UnJsonify<T>(NotificationData data)
            where T : EntityNotificationBase
        {
            var serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new IncludePrivateJsonDefaultContractResolver()
            };

            var result = JsonConvert.DeserializeObject<T>(data.JsonContent, serializerSettings);
            result.OriginatorId = data.OriginatorId;
            return result;
        }

        /// <summary>
        /// Strips the "identifier:" prefix. For example, "X:5" with identifier "X" gives "5". Data
        /// without the prefix throws ArgumentException quoting both values.
        /// </summary>
        protected static string TrimSerializationIdentifier(string identifier, string data)
        {
            string identifierToken = identifier + ":";
            if (data.StartsWith(identifierToken))
            {
                return data.Substring(identifierToken.Length);
            }

            throw new ArgumentException("The notification data does not match the serialization identifier! Id: '" + identifier + "', Data: '" + data + "'");
        }

        /// <summary>
        /// These helpers classify content by comma count, where fields equal commas plus one.
        /// Content with no commas, including "", counts as single.
        /// </summary>
        protected static bool IsSingle(string content)
        {
            return !content.Contains(",");
        }

        protected static bool IsTuple(string content)
        {
            // Exactly one comma means two fields, for example "4,9".
            return content.ToCharArray().Count(c => c == ',') == 1;
        }

        protected static bool IsTriple(string content)
        {
            // Two commas means three fields, for example "1,2,3".
            return content.ToCharArray().Count(c => c == ',') == 2;
        }

        protected static bool IsQuadruple(string content)
        {
            return content.ToCharArray().Count(c => c == ',') == 3;
        }

        protected static bool IsQuintuple(string content)
        {
            return content.ToCharArray().Count(c => c == ',') == 4;
        }

        /// <summary>
        /// Runs a parse step and turns any failure into NotificationDataParseException with the
        /// original exception as inner.
        /// </summary>
        protected static T Invoke<T>(Func<T> function, string content, string typeName)
        {
            try
            {
                return function();
            }
            catch (NotificationDataParseException)
            {
                // An exception that is already a NotificationDataParseException is rethrown
                // unchanged, so nested parses are not wrapped twice.
                throw;
            }
            catch (Exception e)
            {
                throw new NotificationDataParseException(string.Format(CultureInfo.InvariantCulture, "Error trying to parse {0} ids from {1}.", typeName, content), e);
            }
        }

        /// <summary>
        /// Newtonsoft's default resolver marks properties with non-public setters as not writable.
        /// This resolver reopens them so the `private set` properties are filled from JSON.
        /// </summary>
        public class IncludePrivateJsonDefaultContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var jsonProperty = base.CreateProperty(member, memberSerialization);
                // Only properties the base resolver left read-only are touched. Fields, and
                // properties with no setter at all, stay as they are.
                if (!jsonProperty.Writable)
                {
                    var propertyInfo = member as PropertyInfo;
                    if (propertyInfo != null)
                    {
                        bool hasPrivateSetter = propertyInfo.GetSetMethod(true) != null;
                        jsonProperty.Writable = hasPrivateSetter;
                    }
                }

                return jsonProperty;
            }
        }

        /// <summary>
        /// Resolves each $type name and then checks the type against IsPermitted. Unresolvable or
        /// disallowed types end deserialization with JsonSerializationException.
        /// </summary>
        private sealed class NotificationSerializationBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = base.BindToType(assemblyName, typeName);
                if (type == null || !IsPermitted(type))
                {
                    throw new JsonSerializationException($"The type {typeName} is not supported by the notification parser!");
                }

                return type;
            }

            /// <summary>
            /// Checks types recursively. Arrays are judged by their element type, and generic types
            /// by their definition and every type argument. For example, List&lt;int&gt; and
            /// Dictionary&lt;string, Guid&gt; pass, while Tuple&lt;int, int&gt; fails because its
            /// namespace is System.
            /// </summary>
            private static bool IsPermitted(Type type)
            {
                if (type.IsArray)
                {
                    return IsPermitted(type.GetElementType());
                }

                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid)
                    || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan))
                {
                    return true;
                }

                // Any notification type, or any type from this assembly, is accepted, including
                // nested helper classes.
                if (typeof(IEntityNotification).IsAssignableFrom(type) || type.Assembly == typeof(EntityNotificationBase).Assembly)
                {
                    return true;
                }

                if (type.IsGenericType)
                {
                    var definition = type.GetGenericTypeDefinition();
                    return (definition.Namespace == "System.Collections.Generic" || definition == typeof(Nullable<>))
                        && type.GetGenericArguments().All(IsPermitted);
                }

                return false;
            }
        }
    }
}
