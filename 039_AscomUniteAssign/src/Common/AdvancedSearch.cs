using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Assign.Common
{
    /// <summary>
    /// Word-start search used by the staff and device filters.
    /// </summary>
    public static class AdvancedSearch
    {
        private static readonly char[] WordSeparators = { ' ', '\t', ',', '.', '-', '/', '(', ')' };

        /// <summary>
        /// Case is always ignored; accents are ignored too unless the search text has some, so "ake"
        /// finds "Åke" while "åke" does not find "Ake".
        /// </summary>
        public static CompareOptions GetCompareOptions(CompareInfo compareInfo, string searchText)
        {
            var options = CompareOptions.IgnoreCase;
            if (!HasDiacritics(searchText))
            {
                options |= CompareOptions.IgnoreNonSpace;
            }

            return options;
        }

        public static bool SomeWordBeginsWith(CompareInfo compareInfo, string text, string pattern, CompareOptions options)
        {
            return text.Split(WordSeparators, StringSplitOptions.RemoveEmptyEntries)
                .Any(word => compareInfo.IsPrefix(word, pattern, options))
                || compareInfo.IsPrefix(text, pattern, options);
        }

        private static bool HasDiacritics(string text)
        {
            return text.Normalize(NormalizationForm.FormD)
                .Any(c => CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark);
        }
    }
}
