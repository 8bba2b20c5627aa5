/*
 * Calls the search helper with the invariant culture's CompareInfo and checks word-start matching.
 * It then builds DeviceWithUserModel cards from a hidden user's device, a lone badge and two
 * users. For each card it checks the name, tooltip and text shown, and whether the right-click
 * menu is offered under the static self-only switch.
 */
using System.Globalization;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part039.Tests
{
    /// <summary>
    /// The main screen's staff and device lists: the search box filters them by word starts, and
    /// each card shows a name and offers its menu by these rules.
    /// </summary>
    public class StaffAndDeviceSearchTests
    {
        private static bool Finds(string text, string searchText)
        {
            var compareInfo = CultureInfo.InvariantCulture.CompareInfo;
            // GetCompareOptions also gets the search text, so the options depend on what was
            // typed. As the tests below show, typing an accented letter makes accents count.
            return AdvancedSearch.SomeWordBeginsWith(compareInfo, text, searchText, AdvancedSearch.GetCompareOptions(compareInfo, searchText));
        }

        [Fact]
        public void SearchMatchesWordStartsIgnoringCaseAndAccentsUnlessTyped()
        {
            Assert.True(Finds("Anna-Lena Åkesson", "lena"));
            Assert.True(Finds("Anna-Lena Åkesson", "AKE"));
            // "kesson" begins inside a word, not at a word start, so it is not found.
            Assert.False(Finds("Anna-Lena Åkesson", "kesson"));
            Assert.False(Finds("Ake Berg", "Åke"));
        }

        [Fact]
        public void CardOfADeviceWithoutAVisibleUserOrLoggedOnUserShowsTheCallId()
        {
            // (Names can't be set here: the user model validates them through WPF types.)
            var card = new DeviceWithUserModel(new DeviceAddressModel { User = new UserModel { IsHidden = true, CallId = "4711" } });

            // The only user is hidden, so the card counts as device-only and its generic name
            // falls back to the user's call id.
            Assert.True(card.IsDeviceOnly);
            Assert.Equal("4711", card.GenericName);
        }

        [Fact]
        public void CardOfABadgeAloneShowsItsBadgeWithoutACallId()
        {
            var card = new DeviceWithUserModel(new RtlsBadgeModel { BadgeId = "B7" });

            Assert.Null(card.GenericName);
            Assert.Equal("", card.Tooltip);
            // ToString shows three comma-separated parts, and only the badge id is filled.
            Assert.Equal("<, , B7>", card.ToString());
        }

        [Fact]
        public void UserWhoMayOnlyHandleThemselvesGetsTheMenuOfTheirOwnCardOnly()
        {
            var own = new DeviceWithUserModel(new UserModel { Id = 7 });
            var other = new DeviceWithUserModel(new UserModel { Id = 8 });
            try
            {
                // LoggedInUserId and UserCanOnlyHandleItself are static and shared by every card,
                // so the finally block resets the switch for other tests.
                DeviceWithUserModel.LoggedInUserId = 7;
                DeviceWithUserModel.UserCanOnlyHandleItself = true;
                Assert.True(own.MayBeRightClicked);
                Assert.False(other.MayBeRightClicked);

                DeviceWithUserModel.UserCanOnlyHandleItself = false;
                Assert.True(other.MayBeRightClicked);
            }
            finally
            {
                DeviceWithUserModel.UserCanOnlyHandleItself = false;
            }
        }
    }
}
