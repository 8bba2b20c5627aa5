using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Ascom.Unite.UtilityLibrary.Helpers
{
    /// <summary>
    /// Splits comma separated text.
    /// </summary>
    public static class CsvParser
    {
        /// <summary>
        /// Splits one line on commas. With encloseInQuotes a double-quoted part may hold commas; the quotes are
        /// removed and a doubled quote inside them stands for one quote. Throws when the line holds more than
        /// addingMaxItems items.
        /// </summary>
        public static IEnumerable<string> ParseOneLine(string line, bool dropEmptyItems, bool encloseInQuotes, int addingMaxItems)
        {
            var result = new List<string>();
            var item = new StringBuilder();
            var inQuotes = false;

            for (var i = 0; i <= line.Length; i++)
            {
                if (i == line.Length || (line[i] == ',' && !inQuotes))
                {
                    if (!dropEmptyItems || item.Length > 0)
                    {
                        if (result.Count >= addingMaxItems)
                        {
                            throw new ArgumentException(
                                string.Format(CultureInfo.InvariantCulture, "You cannot add more than {0} items at the same time.", addingMaxItems));
                        }

                        result.Add(item.ToString());
                    }

                    item.Clear();
                }
                else if (encloseInQuotes && line[i] == '"')
                {
                    if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        item.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = !inQuotes;
                    }
                }
                else
                {
                    item.Append(line[i]);
                }
            }

            return result;
        }
    }
}
