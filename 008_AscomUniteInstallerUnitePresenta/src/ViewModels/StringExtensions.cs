/*
 * Adds a string extension that removes every leading repeat of a prefix: "abab-x" trimmed by "ab"
 * gives "-x".
 */
using System;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
    public static class StringExtensions
    {

        public static string TrimStart(this string value, string text)
        {

            var res = value;
            // An empty or null prefix stops the loop at once.
            while (!string.IsNullOrEmpty(text) && res.StartsWith(text)) { res = res.Substring(text.Length); }

            return res;
        }     
    }
}
