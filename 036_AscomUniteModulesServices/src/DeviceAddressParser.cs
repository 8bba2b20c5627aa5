using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services
{
    /// <summary>
    /// Provides support for parsing device call id, user call id and sub-address.
    /// </summary>
    public static class DeviceAddressParser
    {
        private const int AddingMaxNumbers = 100000; //maximum numbers can be added for one click.

        /// <summary>
        /// Parse user call id based on the device type of the device address.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <returns>User call id.</returns>
        public static string ParseUserCallId(DeviceAddressDataContract deviceAddress)
        {
            // Throws NullReferenceException if DeviceTypeWithCategory is not set.
            return ParseUserCallId(deviceAddress, deviceAddress.DeviceTypeWithCategory.DeviceType);
        }

        /// <summary>
        /// Parse device call id based on the device type of the device address.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <returns>Device call id.</returns>
        public static string ParseDeviceCallId(DeviceAddressDataContract deviceAddress)
        {
            return ParseDeviceCallId(deviceAddress, deviceAddress.DeviceTypeWithCategory.DeviceType);
        }

        /// <summary>
        /// Parse sub-address based on the device type of the device address.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <returns>Sub-address.</returns>
        public static string ParseSubaddress(DeviceAddressDataContract deviceAddress)
        {
            return ParseSubaddress(deviceAddress, deviceAddress.DeviceTypeWithCategory.DeviceType);
        }      

        /// <summary>
        /// Parse user call id.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <param name="deviceType">Device type.</param>
        /// <returns>User call id.</returns>
        public static string ParseUserCallId(DeviceAddressDataContract deviceAddress, DeviceTypeDataContract deviceType)
        {
            return Format(deviceAddress, deviceType.UserCallIdFormat);
        }

        /// <summary>
        /// Parse device call id.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <param name="deviceType">Device type.</param>
        /// <returns>Device call id.</returns>
        public static string ParseDeviceCallId(DeviceAddressDataContract deviceAddress, DeviceTypeDataContract deviceType)
        {
            return Format(deviceAddress, deviceType.DeviceCallIdFormat);
        }

        /// <summary>
        /// Parse device call id.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <param name="deviceType">Device type.</param>
        /// <returns>Device call id.</returns>
        public static string ParseDeviceCallId(DeviceAddressContract deviceAddress, DeviceTypeContract deviceType)
        {
            return Format(deviceAddress, deviceType.DeviceCallIdFormat);
        }

        /// <summary>
        /// Parse sub-address.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <param name="deviceType">Device type.</param>
        /// <returns>Sub-address.</returns>
        public static string ParseSubaddress(DeviceAddressDataContract deviceAddress, DeviceTypeDataContract deviceType)
        {
            return Format(deviceAddress, deviceType.SubaddressFormat);
        }

        /// <summary>
        /// Parse sub-address.
        /// </summary>
        /// <param name="deviceAddress">Device address.</param>
        /// <param name="deviceType">Device type.</param>
        /// <returns>Sub-address.</returns>
        public static string ParseSubaddress(DeviceAddressContract deviceAddress, DeviceTypeContract deviceType)
        {
            return Format(deviceAddress, deviceType.SubaddressFormat);
        }

        /// <summary>
        /// Parse input number (for an IP-DECT device).
        /// </summary>
        /// <param name="deviceTypeWithCategory">Device type with category.</param>
        /// <param name="inputNumber">Input number.</param>
        /// <returns>Item1 :: User call id; Item2 :: Device call id; Item3 :: Sub-address; Item4 :: Local number.</returns>
        public static Tuple<string, string, string, string> ParseInputNumber(DeviceTypeWithCategoryDataContract deviceTypeWithCategory,
                string inputNumber)
        {
            string inputNumberFormat = deviceTypeWithCategory.DeviceType.InputNumberFormat;
            // The format is a comma list in a fixed order: user call id, device call id,
            // sub-address, local number. Missing trailing entries become null and format to an
            // empty string.
            var inputNumberFormatsAsEnumerable = inputNumberFormat == null ? new List<string>() : inputNumberFormat.Split(',').Select(item => item.Trim()).ToList();
            string userCallIdFormat = inputNumberFormatsAsEnumerable.Any() ? inputNumberFormatsAsEnumerable.ElementAt(0) : null;
            string deviceCallIdFormat = inputNumberFormatsAsEnumerable.Count() > 1 ? inputNumberFormatsAsEnumerable.ElementAt(1) : null;
            string subaddressFormat = inputNumberFormatsAsEnumerable.Count() > 2 ? inputNumberFormatsAsEnumerable.ElementAt(2) : null;
            string localNumberFormat = inputNumberFormatsAsEnumerable.Count() > 3 ? inputNumberFormatsAsEnumerable.ElementAt(3) : null;

            return
                new Tuple<string, string, string, string>(
                    Format(Replace(userCallIdFormat), inputNumber, deviceTypeWithCategory),
                    Format(Replace(deviceCallIdFormat), inputNumber, deviceTypeWithCategory),
                    Format(Replace(subaddressFormat), inputNumber, deviceTypeWithCategory),
                    Format(Replace(localNumberFormat), inputNumber, deviceTypeWithCategory));
        }

        /// <summary>
        /// Expand a pattern of input numbers into a list of input numbers.
        /// Separate multiple patterns with comma, e.g. "2100, 2101-2105".
        /// A pattern cannot contain more than 19 digits (including leading plus).
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns>An enumerable of expanded numbers.</returns>
        /// <exception cref="System.ArgumentException">Thrown when the pattern contains two different patterns without comma or contains more than 19 digits.</exception>
        public static IEnumerable<string> Expand(string pattern)
        {
            List<string> result = new List<string>();

            // A null pattern yields an empty result. Spaces around each comma are dropped, and
            // empty entries such as "2100,,2101" are skipped.
            var rangePatterns = pattern == null ? Enumerable.Empty<string>() : Regex.Split(pattern, "[ ]?,[ ]?").Select(item => item.Trim()).ToArray();
            foreach (var rangePattern in rangePatterns)
            {
                if (!string.IsNullOrEmpty(rangePattern))
                {
                    // \p{Pd} matches any dash punctuation, so "2101–2105" with an en dash splits
                    // the same as a hyphen. Three or more parts, or an empty side, fall to the
                    // invalid-pattern branch.
                    var rangeMinMaxPatterns = Regex.Split(rangePattern, @"\p{Pd}").Select(item => item.Trim()).ToArray();
                    if (rangeMinMaxPatterns.Length == 1)
                    {
                        string number;
                        CheckNumber(rangePattern, out number);
                        CheckCountBeforeAdding(result, number);
                    }
                    else if (rangeMinMaxPatterns.Length == 2 && rangeMinMaxPatterns.First().Length > 0 && rangeMinMaxPatterns.Last().Length > 0)
                    {
                        var firstHasPlus = rangeMinMaxPatterns.First().StartsWith("+");
                        var lastHasPlus = rangeMinMaxPatterns.Last().StartsWith("+");

                        var hasPlus = firstHasPlus && lastHasPlus;

                        // A range is valid only when both ends carry the plus sign or neither
                        // does, so the output has one consistent form.
                        if (firstHasPlus != lastHasPlus)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid pattern '{0}'.", rangePattern));
                        }

                        // The first bound fixes the padding width. A longer first bound would pad
                        // past the last, so it is refused. Example: "0998-1002" gives 0998, 0999,
                        // 1000, 1001, 1002.
                        if (rangeMinMaxPatterns.First().Length > rangeMinMaxPatterns.Last().Length)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is longer than {1}", rangeMinMaxPatterns.First(), rangeMinMaxPatterns.Last()));
                        }

                        var minnr = CheckNumber(rangeMinMaxPatterns.First());
                        var maxnr = CheckNumber(rangeMinMaxPatterns.Last());

                        if (minnr > maxnr)
                        {
                            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} is larger than {1}", rangeMinMaxPatterns.First(), rangeMinMaxPatterns.Last()));
                        }

                        // Leading zeros of the first bound are kept by left-padding with '0' to
                        // its length. With a plus, the padding goes before the '+', e.g. "+01-+10"
                        // gives "0+2" as its second item.
                        int padlen = rangeMinMaxPatterns.First().Length;
                        // Each addition goes through CheckCountBeforeAdding, so a huge range fails
                        // at the 100000th-plus item instead of exhausting memory.
                        for (;minnr <= maxnr; minnr++)
                        {
                            CheckCountBeforeAdding(result, string.Format("{0}{1:g0}", hasPlus ? "+" : string.Empty, minnr).PadLeft(padlen, '0'));
                        }
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid pattern '{0}'.", rangePattern));
                    }
                }
            }
            // Duplicates are checked only after everything is expanded, so "2100, 2099-2101" is
            // rejected as a whole and nothing is returned.
            if (result.GroupBy(item => item).Any(item => item.Count() > 1))
            {
                IEnumerable<string> duplicateNumbers = result.GroupBy(item => item).Where(item => item.Count() > 1).Select(item => item.Key);
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The following duplicates where found: {0}.", string.Join(", ", duplicateNumbers)));
            }

            return result;
        }

        /// <summary>
        /// Get local number format from the provided input number format.
        /// </summary>
        /// <param name="inputNumberFormat">Input number format.</param>
        /// <returns>Local number format or an empty string, when the input number format does not have a local number format.</returns>
        public static string GetLocalNumberFormat(string inputNumberFormat)
        {
            // Unlike ParseInputNumber, this returns the second comma-separated entry, not the
            // fourth. A null argument makes Regex.Split throw.
            var inputNumberFormatsAsEnumerable = Regex.Split(inputNumberFormat, "[ ]?,[ ]?").Select(item => item.Trim()).ToList();
            if (inputNumberFormatsAsEnumerable.Count() <= 1)
            {
                return string.Empty;
            }
            else
            {
                return inputNumberFormatsAsEnumerable.ElementAt(1);
            }
        }

        private static void CheckCountBeforeAdding(List<string> result, string number)
        {
            // The check runs before each add, so at most AddingMaxNumbers items ever go into the
            // list.
            if (result.Count >= AddingMaxNumbers)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "You cannot add more than {0} numbers at the same time.", AddingMaxNumbers));
            }

            result.Add(number);
        }

        private static decimal CheckNumber(string number)
        {
            return CheckNumber(number, out _);
        }

        private static decimal CheckNumber(string number, out string checkedNumber)
        {
            // The text must be all digits or contain a '+', and it must contain a nonzero digit,
            // so "0", "000" and "" are rejected. decimal.Parse is what finally rejects any other
            // characters next to a '+'.
            if (Regex.IsMatch(number, "(^\\d*$|\\+)") && Regex.IsMatch(number, "[1-9]"))
            {
                // The limit counts characters including a leading '+'. 19 characters keep the
                // value well inside decimal's exact integer range.
                if (number.Length >= 20)
                {
                    throw new ArgumentException(string.Format("'{0}' has more than 19 digits.", number));
                }
                else
                {
                    checkedNumber = number;
                    return decimal.Parse(number, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid pattern '{0}'.", number));
            }
        }

        private static string Replace(string value)
        {
            // A blank entry or a lone "-" marks a field that is not used, and it yields an empty
            // string.
            if (string.IsNullOrWhiteSpace(value) || value.Equals("-", System.StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            // '#' stands for the input number and 'C' (uppercase only) for the category name. Any
            // literal 'C' in a format is replaced too, and braces in a format are read by
            // string.Format as placeholders.
            return value.Replace("#", "{0}").Replace("C", "{1}");
        }

        private static string Format(string format, string inputNumber, DeviceTypeWithCategoryDataContract deviceTypeWithCategory)
        {
            return string.Format(CultureInfo.InvariantCulture, format ?? string.Empty,
                inputNumber, deviceTypeWithCategory.Category.Name);
        }

        private static string Format(DeviceAddressDataContract deviceAddress, string format)
        {
            // Placeholders in device formats map in this order: {0} CallId, {1} LocalNumber, {2}
            // PublicNumber, {3} NumberAddress, {4} InputNumber. An index of 5 or higher throws
            // FormatException.
            return string.Format(CultureInfo.InvariantCulture, format ?? string.Empty,
                deviceAddress.CallId, deviceAddress.LocalNumber, deviceAddress.PublicNumber, deviceAddress.NumberAddress, deviceAddress.InputNumber);
        }

        private static string Format(DeviceAddressContract deviceAddress, string format)
        {
            return string.Format(CultureInfo.InvariantCulture, format ?? string.Empty,
                deviceAddress.CallId, deviceAddress.LocalNumber, deviceAddress.PublicNumber, deviceAddress.NumberAddress, deviceAddress.InputNumber);
        }
    }
}
