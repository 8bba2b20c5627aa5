/*
 * Parses a user search string into named filters and free text. Each keyword is recognised by its
 * first letter followed by a colon and one word, so "n:", "name:" and "nick:" all fill
 * NamePattern; only the first match of each kind counts. For "n:smith f:john o|desc:name alice"
 * this gives name smith, first name john, order by name, OrderByDescending true and generic text
 * alice.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ascom.Unite.Services.Data.Repositories;

internal class UserServiceSearchPattern
{
    public UserServiceSearchPattern(string pattern)
    {
        var nameMatch = Regex.Match(pattern ?? string.Empty, @"\bn\w*\s*:\s*(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        var firstNameMatch = Regex.Match(pattern ?? string.Empty, @"\bf\w*\s*:\s*(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        var lastNameMatch = Regex.Match(pattern ?? string.Empty, @"\bl\w*\s*:\s*(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        var callIdMatch = Regex.Match(pattern ?? string.Empty, @"\bc\w*\s*:\s*(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        // The optional "|word" lets a direction follow the order keyword; the next regex captures
        // that word, and any direction starting with d, such as desc, sets OrderByDescending.
        var orderByMatch = Regex.Match(pattern ?? string.Empty, @"\bo\w*\|?\w*\s*:\s*(\w+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        var orderByDescendingMatch = Regex.Match(pattern ?? string.Empty, @"\bo\w*\|(\w+)\s*:\s*\w+", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        NamePattern = nameMatch.Success ? nameMatch.Groups[1].Value : null;
        FirstNamePattern = firstNameMatch.Success ? firstNameMatch.Groups[1].Value : null;
        LastNamePattern = lastNameMatch.Success ? lastNameMatch.Groups[1].Value : null;
        CallIdPattern = callIdMatch.Success ? callIdMatch.Groups[1].Value : null;
        OrderByPattern = orderByMatch.Success ? orderByMatch.Groups[1].Value : null;
        // A null pattern is treated as empty, which leaves every pattern null and
        // OrderByDescending false.
        GenericPattern = WithoutKeywords((pattern ?? string.Empty), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        OrderByDescending = orderByDescendingMatch.Success && orderByDescendingMatch.Groups[1].Value.StartsWith("d", StringComparison.InvariantCultureIgnoreCase);
    }

    public string GenericPattern { get; private set; }

    public string NamePattern { get; private set; }

    public string FirstNamePattern { get; private set; }

    public string LastNamePattern { get; private set; }

    public string CallIdPattern { get; private set; }

    public string OrderByPattern { get; private set; }

    public bool OrderByDescending { get; private set; }

    /// <summary>
    /// OrderByPattern is left out, so a string holding only an order keyword still counts as empty.
    /// </summary>
    public bool AllPatternsAreNullOrEmpty => string.IsNullOrEmpty(GenericPattern)
                                             && string.IsNullOrEmpty(NamePattern)
                                             && string.IsNullOrEmpty(FirstNamePattern)
                                             && string.IsNullOrEmpty(LastNamePattern)
                                             && string.IsNullOrEmpty(CallIdPattern);

    private static string WithoutKeywords(string text, RegexOptions options)
    {
        // Removes every word:word token, including keywords no property reads, then trims and
        // joins the remaining pieces with single spaces; null when nothing is left.
        var result = Regex.Split(text, @"\w+\|?\w*\s*:\s*\w+", options).Where(item => !string.IsNullOrWhiteSpace(item)).Select(item => item.Trim()).ToList();
        if (!result.Any())
        {
            return null;
        }

        return string.Join(" ", result);
    }
}
