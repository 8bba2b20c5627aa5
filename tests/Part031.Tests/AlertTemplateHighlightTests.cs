/*
 * Checks that the alert template window accepts a null highlight selection before any locations
 * exist, and that a later selection marks only the nodes of that organisation.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;
using Xunit;

namespace Part031.Tests
{
    public class AlertTemplateHighlightTests
    {
        [Fact]
        public void The_highlight_drop_down_may_clear_before_the_locations_load_and_filters_them_after()
        {
            // The window starts with an empty location tree.
            var window = new AlertTemplateWindowViewModel(null, _ => { }, new SiteModel(), 5, true);

            // The dialog's drop-down clears its selection while it has no entries yet.
            window.SelectedOrganizationToHighlight = null;

            var ward = new LocationNodeViewModel(1, "Room 1", new OrganizationModel { Id = 7, Name = "Ward" }, new LocationNodeViewModel[0]);
            var other = new LocationNodeViewModel(2, "Room 2", new OrganizationModel { Id = 8, Name = "ICU" }, new LocationNodeViewModel[0]);
            // Two rooms belong to different organisations under one top node.
            window.Model.Locations.Add(new LocationTopNodeViewModel(new[] { ward, other }));
            window.SelectedOrganizationToHighlight = new OrganizationFilterViewModel(7, "Ward");

            // Only the room in organisation 7 counts as highlighted.
            Assert.True(ward.BelongsToHighlightedOrganizationOrHasChildNodesThatDoes);
            Assert.False(other.BelongsToHighlightedOrganizationOrHasChildNodesThatDoes);
        }
    }
}
