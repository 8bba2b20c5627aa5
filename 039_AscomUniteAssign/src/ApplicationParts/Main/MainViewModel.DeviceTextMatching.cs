/*
 * Decides whether a device entry matches a search text by testing its call id and badge id, then,
 * unless the user is hidden, the user's names, initials, organizations and competence title,
 * stopping at the first field that matches.
 */
using System.Globalization;
using System.Linq;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Models;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel : ViewModelBase
    {
        private bool IsDeviceMatchingText(DeviceWithUserModel item, string text)
        {
            CompareInfo compareInfo = CultureInfo.CurrentCulture.CompareInfo;
            // Comparison uses the current culture and ignores case and non-spacing marks such as
            // accents, so a search for "e" can match "É".
            CompareOptions options = CompareOptions.IgnoreNonSpace | CompareOptions.IgnoreCase;

            if (SomeWordStartsWith(item.CallId, text, compareInfo, options))
            {
                return true;
            }

            if (SomeWordStartsWith(item.Badge?.BadgeId, text, compareInfo, options))
            {
                return true;
            }

            // Hidden users can still match by call id or badge id, but their personal fields are
            // never searched.
            if (item.User?.IsHidden == true)
            {
                return false;
            }

            if (SomeWordStartsWith(item.User?.FirstName, text, compareInfo, options))
            {
                return true;
            }

            if (SomeWordStartsWith(item.User?.LastName, text, compareInfo, options))
            {
                return true;
            }

            if (SomeWordStartsWith(item.User?.MiddleName, text, compareInfo, options))
            {
                return true;
            }

            if (SomeWordStartsWith(item.User?.Initials, text, compareInfo, options))
            {
                return true;
            }

            // One matching organization name is enough; a null user or list gives null, which
            // fails the == true test.
            if (item.User?.OrganizationsByName?.Any(orgName => SomeWordStartsWith(orgName, text, compareInfo, options)) == true)
            {
                return true;
            }

            if (SomeWordStartsWith(item.User?.CompetenceTitle?.Name, text, compareInfo, options))
            {
                return true;
            }

            return SomeWordStartsWith(item.User?.CompetenceTitle?.Abbreviation, text, compareInfo, options);
        }
    }
}
