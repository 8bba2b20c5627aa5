/*
 * Converts strings to numbers, GUIDs, enums, dates and nullable values, escapes XML, validates
 * IPv4 addresses and call ids, and expands comma-separated patterns with numeric ranges into lists
 * of ids. The strict parsers share one rule: null or empty input gives the type's zero, and
 * unparseable text gives defaultValue if one is supplied and otherwise throws
 * InvalidCastException. The list variants apply that rule to each comma-separated part. Expand and
 * ExpandDeviceId pass each pattern item through private helpers: CheckNumber decides whether range
 * ends are numbers, TryAddAlphaNumeric validates single items with IsValidUniteCallId, and
 * CheckCountBeforeAdding enforces the item limit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Ascom.Unite.UtilityLibrary.Functional;
using Ascom.Unite.UtilityLibrary.Helpers;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    public static class StringExtensions
    {
        public static short ToInt16(this string value, short? defaultValue = null)
        {
            // Null or empty input skips parsing and returns 0, not defaultValue. defaultValue
            // applies only to text that fails to parse: "x".ToInt16(7) gives 7, but "".ToInt16(7)
            // gives 0.
            var result = (short) 0;

            if (!string.IsNullOrEmpty(value))
            {
                // short.TryParse uses the current culture, and a value outside -32768..32767 fails
                // like any other bad text.
                if (!short.TryParse(value, out result))
                {
                    if (defaultValue.HasValue)
                    {
                        return defaultValue.Value;
                    }

                    throw new InvalidCastException();
                }
            }

            return result;
        }

        public static int ToInt32(this string value, int? defaultValue = null)
        {
            // Follows the same rules as ToInt16: "12" gives 12, "abc" with defaultValue 5 gives 5,
            // and "abc" without a default throws.
            var result = 0;

            if (!string.IsNullOrEmpty(value))
            {
                if (!int.TryParse(value, out result))
                {
                    if (defaultValue.HasValue)
                    {
                        return defaultValue.Value;
                    }

                    throw new InvalidCastException();
                }
            }

            return result;
        }

        public static Guid ToGuid(this string value, Guid? defaultValue = null)
        {
            // Empty input gives Guid.Empty rather than defaultValue.
            var result = Guid.Empty;

            if (!string.IsNullOrEmpty(value))
            {
                if (!Guid.TryParse(value, out result))
                {
                    if (defaultValue.HasValue)
                    {
                        return defaultValue.Value;
                    }

                    throw new InvalidCastException();
                }
            }

            return result;
        }

        public static long ToInt64(this string value, long? defaultValue = null)
        {
            long result = 0;

            if (!string.IsNullOrEmpty(value))
            {
                if (!long.TryParse(value, out result))
                {
                    if (defaultValue.HasValue)
                    {
                        return defaultValue.Value;
                    }

                    throw new InvalidCastException();
                }
            }

            return result;
        }

        public static List<int> ToIntList(this string value, int? defaultValue = null)
        {
            var result = new List<int>();

            if (!string.IsNullOrEmpty(value))
            {
                // Each part goes through ToInt32, so an empty part yields 0 and a bad part yields
                // defaultValue or throws. For example, "1,,2" gives [1, 0, 2].
                result.AddRange(value.Split(',').Select(uii => uii.ToInt32(defaultValue)));
            }

            return result;
        }

        public static List<Guid> ToGuidList(this string value, Guid? defaultValue = null)
        {
            var result = new List<Guid>();

            if (!string.IsNullOrEmpty(value))
            {
                // Each part follows the ToGuid rules, so an empty part becomes Guid.Empty.
                result.AddRange(value.Split(',').Select(uii => uii.ToGuid(defaultValue)));
            }

            return result;
        }

        public static IEnumerable<int> ToIntEnumerable(this string value, string prefixEndingWithColon, int? defaultValue = null)
        {
            // Unlike the other list methods, this one treats whitespace-only input as empty.
            if (string.IsNullOrWhiteSpace(value)) return Seq.None<int>();

            // The prefix is tested on the trimmed part, but the number is taken after the first
            // colon of the untrimmed part. With prefix "dev:", "dev:12, x:3, dev:4" yields [12,
            // 4]. The result is built into a list, so parse errors throw at call time.
            return (from part in value.Split(',') where part.Trim().StartsWith(prefixEndingWithColon) select part.Substring(part.IndexOf(':') + 1)
                    into deviceIdString select deviceIdString.ToInt32(defaultValue)).ToList();
        }

        public static List<TEnum> ToEnumList<TEnum>(this string value, TEnum? defaultValue) where TEnum : struct
        {
            var result = new List<TEnum>();

            if (!string.IsNullOrEmpty(value))
            {
                // ToEnum trims each part, so "A, B" parses across the spaces.
                result.AddRange(value.Split(',').Select(uii => uii.ToEnum(defaultValue)));
            }

            return result;
        }

        public static TEnum ToEnum<TEnum>(this string value, TEnum? defaultValue) where TEnum : struct
        {
            TEnum result;

            // Enum.TryParse is case-sensitive here and also accepts numeric text. Empty text is
            // not special-cased as it is in the number parsers: it fails to parse and falls
            // through to defaultValue or throws.
            var success = Enum.TryParse(value.Trim(), out result);

            if (!success)
            {
                if (defaultValue.HasValue)
                {
                    return defaultValue.Value;
                }

                throw new InvalidCastException();
            }

            return result;
        }

        public static string Args(this string formatString, params object[] args)
        {
            // Formats with the current culture, since no format provider is passed.
            return string.Format(formatString, args);
        }

        public static bool TryParseToDateTime(this string dateTimeString, out DateTime parsedDateTime)
        {
            // Culture-aware general parsing is tried first. The two exact layouts below are
            // fallbacks for text it rejects, tried in order with the current culture.
            var result = DateTime.TryParse(dateTimeString, out parsedDateTime);

            if (result == false)
            {
                result = DateTime.TryParseExact(dateTimeString,
                                        "yyyy:MM:dd:HH:mm:ss",
                                        CultureInfo.CurrentCulture,
                                        DateTimeStyles.None,
                                        out parsedDateTime);
            }


            if (result == false)
            {
                result = DateTime.TryParseExact(dateTimeString,
                                        "dd-MM-yyyy HH:mm:ss",
                                        CultureInfo.CurrentCulture,
                                        DateTimeStyles.None,
                                        out parsedDateTime);
            }

            return result;
        }

        public static bool? TryConvertToBoolean(this string stringValue)
        {
            bool outValue;
            // These Try helpers return null for null or unparseable input instead of defaulting or
            // throwing.
            if (bool.TryParse(stringValue, out outValue))
                return outValue;
            else
                return null;
        }
        
        public static int? TryConvertToInt32(this string stringValue)
        {
            int outValue;
            if (int.TryParse(stringValue, out outValue))
                return outValue;
            else
                return null;
        }

        public static DateTime? TryConvertToDateTime(this string stringValue)
        {
            DateTime outValue;
            if (DateTime.TryParse(stringValue, out outValue))
                return outValue;
            else
                return null;
        }

        public static TimeSpan? TryConvertToTimeSpan(this string stringValue)
        {
            TimeSpan outValue;
            if (TimeSpan.TryParse(stringValue, out outValue))
                return outValue;
            else
                return null;
        }

        public static Nullable<T> ToNullable<T>(this string value) where T : struct
        {
            // Delegates with the invariant number format, so separators are read the same in every
            // culture; for a decimal, "1.5" means one and a half.
            return ToNullable<T>(value, NumberFormatInfo.InvariantInfo);
        }

        public static Nullable<T> ToNullable<T>(this string value, IFormatProvider formatProvider) where T : struct
        {
            // Empty input maps to null without a conversion attempt.
            if (String.IsNullOrEmpty(value))
            {
                return null;
            }
            var val = Convert.ChangeType(value, typeof(T), formatProvider);
            if (val == null)
            {
                return null;
            }

            return (T)val;
        }

        public static string EmptyAsNull(this string value)
        {
            return String.IsNullOrEmpty(value) ? null : value;
        }

        public static string XmlEncode(this string str)
        {
            // "&" is replaced first so the ampersands introduced by the later entities are not
            // escaped again. For example, "<" becomes "&lt;" and not "&amp;lt;".
            return str.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("'", "&apos;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        public static string XmlDecode(this string str)
        {
            // "&amp;" is decoded last so that "&amp;lt;" becomes "&lt;" and not "<".
            return str.Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        }

        /// <summary>
        /// Check if a string contains an IPv4 address
        /// </summary>
        /// <param name="value">string value</param>
        /// <returns>bool</returns>
        public static bool IsIPv4(this string value)
        {
            if (value == null) return false;
            var parsedSegments = value.Split('.');
            // Exactly four dot-separated segments are required, so "1.2.3" and "1.2.3.4.5" both
            // fail.
            if (parsedSegments.Length != 4) return false;

            foreach (var segment in parsedSegments)
            {
                int intSegment;
                if (!int.TryParse(segment, out intSegment)) return false;
                if (!intSegment.ToString().Length.Equals(segment.Length)) return false;
                if (!(intSegment >= 0 && intSegment <= 255)) return false;
            }
            return true;
        }

        public static string TrimAndReturnWhiteSpaceAsNull(this string value)
        {
            // Null or whitespace-only input becomes null; any other value loses its surrounding
            // whitespace.
            value = String.IsNullOrWhiteSpace(value) ? null : value.Trim();
            return value;
        }

        public static bool IsValidUniteCallId(this string value)
        {
            if (!String.IsNullOrEmpty(value))
            {
                // A leading or trailing space makes the id invalid. Other control whitespace is
                // caught by the byte check below.
                if (value.StartsWith(" ") || value.EndsWith(" "))
                {
                    return false;
                }
            }

            // These fixed names, and the "SHARED:" prefix checked next, are never valid ids.
            if (new List<string>{"KeepAlive","KeepAliveAccept","KeepAliveReject","FORWCHECK"}.Contains(value))
            {
                return false;
            }

            if (value.StartsWith("SHARED:"))
            {
                return false;
            }
            if ("00000000".Length > 0 && value.StartsWith("00000000"))
            {
                if (value.EndsWith(""))
                {
                    return false;
                }
            }

            // Encoding to ISO-8859-1 replaces characters it cannot represent, so comparing the
            // round-tripped text with the original rejects any character outside that set.
            var bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(value);
            var result = Encoding.GetEncoding("ISO-8859-1").GetString(bytes, 0, bytes.Length);

            // Every byte must lie in 32..127 or 160..255, and four specific values in the lower
            // range are also excluded. A byte of 10 or 140 therefore fails.
            var callIdIsOk = bytes.All(b => (b > 31 && b < 128 && b != 60 && b != 62 && b != 63 && b != 47) || b > 159);
            var stringWasNotModified = result.Equals(value, StringComparison.Ordinal);
            return callIdIsOk && stringWasNotModified;
        }

        public static int Utf8Length(this string value)
        {
            var result = 0;
            if (value != null)
            {
                // Counts encoded bytes, not characters: "é" gives 2, and null gives 0.
                var bytes = Encoding.UTF8.GetBytes(value);
                result = bytes.Length;
            }
            return result;
        }

        public static IEnumerable<string> Expand(this string pattern, int addingMaxNumbers)
        {
            return Expand(pattern, addingMaxNumbers, true);
        }

        private static IEnumerable<string> Expand(this string pattern, int addingMaxNumbers, bool lookForDashes)
        {
            // Each comma item is either expanded as a numeric range or added as a single id. For
            // example, "007-010, abc" yields 007, 008, 009, 010 and abc. All pattern errors
            // surface as ArgumentException.
            var result = new List<string>();
            IEnumerable<string> splittedByComma;

            if (pattern != null)
            {
                var commaItems = CsvParser.ParseOneLine(pattern, dropEmptyItems: true, encloseInQuotes: true, addingMaxItems: 1000);
                // Each parsed item is trimmed before it is inspected.
                splittedByComma = commaItems.Select(item => item.Trim()).ToArray();
            }
            else
            {
                splittedByComma = Enumerable.Empty<String>();
            }
                

            foreach (var comma in splittedByComma)
            {
                // Empty items are skipped rather than validated.
                if (string.IsNullOrEmpty(comma))
                {
                    continue;
                }
                // \p{Pd} matches any Unicode dash punctuation, so a hyphen and an en dash both
                // mark a range.
                var dashItems = Regex.Split(comma, @"\p{Pd}").Select(item => item.Trim()).ToArray();
                // An item counts as a range only if it has exactly two non-empty ends that either
                // both have or both lack a leading "+". Items like "1-2-3", "-5" and "+1-2" fall
                // back to a single id, as every item does when lookForDashes is false.
                if ((!lookForDashes || dashItems.Length != 2 || dashItems.First().Length == 0 || dashItems.Last().Length == 0 ||
                     dashItems.First().StartsWith("+") != dashItems.Last().StartsWith("+")))
                {
                    TryAddAlphaNumeric(comma, result, addingMaxNumbers);
                }
                else
                {
                    var hasPlusPrefix = (dashItems.First().StartsWith("+") && dashItems.Last().StartsWith("+"));
                    decimal firstNumber;
                    decimal lastNumber;

                    // Ends that are not usable numbers, such as in "A-B" or "000-001", also leave
                    // the item as a single id.
                    if (!CheckNumber(dashItems[0], out firstNumber) || !CheckNumber(dashItems[1], out lastNumber))
                    {
                        TryAddAlphaNumeric(comma, result, addingMaxNumbers);
                    }
                    else
                    {
                        // Both ends of a number range must be zero-padded to the same width, so a
                        // start longer than the end is rejected.
                        if (dashItems.First().Length > dashItems.Last().Length)
                        {
                            throw new ArgumentException(
                                string.Format(CultureInfo.InvariantCulture,
                                              "{0} is longer than {1}",
                                              dashItems.First(),
                                              dashItems.Last()));
                        }
                        if (firstNumber > lastNumber)
                        {
                            throw new ArgumentException(
                                string.Format(CultureInfo.InvariantCulture,
                                              "{0} is larger than {1}",
                                              dashItems.First(),
                                              dashItems.Last()));
                        }

                        // The output width is the start's length without its plus sign, so the
                        // start's leading zeros are kept. "+01-+03" gives +01, +02, +03, while
                        // "1-10" gives 1 through 10 unpadded.
                        var intValue = dashItems.First().Length;
                        if (hasPlusPrefix)
                        {
                            intValue--;
                        }

                        for (decimal i = firstNumber; i <= lastNumber; i++)
                        {
                            // The count limit is checked before each value, so an oversized range
                            // throws partway through instead of building every value.
                            CheckCountBeforeAdding(result, (hasPlusPrefix ? "+" : string.Empty) + string.Format("{0:g0}", i).PadLeft(intValue, '0'), addingMaxNumbers);
                        }
                    }
                }
            }
            // Duplicates across items are rejected only after expansion, and the message lists
            // each repeated value. For example, "5, 3-6" fails with 5.
            if (result.GroupBy(item => item).Any(item => item.Count() > 1))
            {
                var dupl = result.GroupBy(item => item).Where(item => item.Count() > 1).Select(item => item.Key);

                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                                                          "The following duplicates where found: {0}.",
                                                          string.Join(", ", dupl)));
            }
            return result;
        }

        public static IEnumerable<string> ExpandDeviceId(this string pattern, int addingMaxNumbers)
        {
            // Device ids are never range-expanded: "1-5" is kept as one id if it passes
            // IsValidUniteCallId.
            return Expand(pattern, addingMaxNumbers, false);
        }

        public static string Truncate(this string value, int length, string elipsis)
        {
            // The ellipsis is added only when the text is cut, so the result can be longer than
            // length: "abcdef".Truncate(3, "...") gives "abc...".
            return value.Length <= length ? value : (value.Substring(0, length) + elipsis);
        }

        private static void TryAddAlphaNumeric(string comma, List<string> result, int addingMaxNumbers)
        {
            // A single item must meet the call id rules; otherwise the whole expansion fails and
            // the message names the item.
            if (!comma.IsValidUniteCallId())
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid pattern '{0}'.", comma));
            }

            CheckCountBeforeAdding(result, comma, addingMaxNumbers);
        }

        private static void CheckCountBeforeAdding(List<string> result, string s, int addingMaxNumbers)
        {
            // With addingMaxNumbers 3, the fourth add throws; a limit of 0 rejects even the first
            // add.
            if (result.Count >= addingMaxNumbers)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "You cannot add more than {0} numbers at the same time.", addingMaxNumbers));
            }

            result.Add(s);
        }

        private static bool CheckNumber(string comma, out decimal d)
        {
            d = 0;
            // The text must be all digits or contain a plus, and it must contain a non-zero digit,
            // so all-zero ends such as "00" are not treated as numbers.
            if (Regex.IsMatch(comma, @"(^\d*$|\+)") && Regex.IsMatch(comma, "[1-9]"))
            {
                // Text of 20 or more characters is not treated as a number.
                if (comma.Length >= 20)
                {
                    return false;
                }

                // Parsing is culture-invariant and accepts a leading plus as a sign, so "+07"
                // gives 7.
                d = decimal.Parse(comma, CultureInfo.InvariantCulture);
                return true;
            }

            return false;
        }

        public static string AddToListAndReturn(this string value, List<string> list)
        {
            // Returns its input so a value can be recorded in the list from inside an expression.
            list.Add(value);
            return value;
        }
    }
}
