using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ascom.Unite.UtilityLibrary.Helpers
{
    /// <summary>
    /// What a user typed into a search box: a call number, or up to two name words.
    /// </summary>
    public class SearchParameters
    {
        public string Number { get; set; }

        public string First { get; set; }

        public string Second { get; set; }
    }

    public static class StringHelper
    {
        /// <summary>
        /// Text made of digits (optionally led by '+') is a number; otherwise the first two words are returned.
        /// </summary>
        public static SearchParameters GetSearchParameters(string search)
        {
            var text = (search ?? string.Empty).Trim();
            if (Regex.IsMatch(text, @"^\+?\d+$"))
            {
                return new SearchParameters { Number = text };
            }

            var words = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            return new SearchParameters
            {
                First = words.ElementAtOrDefault(0) ?? string.Empty,
                Second = words.ElementAtOrDefault(1) ?? string.Empty
            };
        }
    }
}
