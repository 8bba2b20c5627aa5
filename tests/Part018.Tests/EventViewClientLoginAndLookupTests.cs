/*
 * Drives the Event View facade against the server fixture: a client is created, its username,
 * activation and settings are written back in one update, and the activation check and settings
 * look-up then read them back. The user and location tests seed the server's dictionaries
 * directly.
 */
using System;
using System.Threading.Tasks;
using Ascom.Unite.EventAggregator.Integration;
using Ascom.Unite.EventAggregator.UtilityLibrary.Settings;
using Ascom.Unite.EventView.Presentation.Models;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Services.DataContracts;
using Xunit;

/// <summary>
/// The facade calls that an Event View client makes at start (activation check, its settings, dispatcher
/// mode) and its user and location look-ups, answered from what the event aggregator stand-in keeps.
/// </summary>
public partial class EventViewFacadeTests
{
    private readonly EventAggregatorServer server;

    /// <summary>
    /// xUnit hands in the shared server, so tests can seed its Users and Locations before they call
    /// the facade.
    /// </summary>
    public EventViewFacadeTests(EventAggregatorServer server)
    {
        this.server = server;
    }

    [Fact]
    public async Task LoginWithAWrongPasswordAndNoRetriesFails()
    {
        // With retries off, the wrong password fails at once; the right password afterwards shows
        // that the failed attempt left login usable.
        await Assert.ThrowsAnyAsync<Exception>(() => facade.LoginWithUsernamePassword("admin", "wrong", false));

        await facade.LoginWithUsernamePassword("admin", "secret", false);
    }

    [Fact]
    public async Task ActivatedClientIsRecognised_AndItsSettingsAreFoundByItsUserName()
    {
        // NewEventViewClient returns the new client's id, which every later call in this test is
        // keyed on.
        var id = await facade.NewEventViewClient(Guid.NewGuid(), "Ward 5 desk", "PC5", new Version(2, 1), new Version(1, 0));
        var client = await facade.GetEventViewClient(id);
        client.Activated = true;
        client.Username = "desk5";
        client.Settings = new EventViewClientSettingsModel { SourceType = EventViewSourceTypeEnumModel.Console, PairedConsoleSourceId = "5" };
        // Activated, Username and Settings are all saved by this one update call.
        await facade.UpdateEventViewClientSettings(client);

        // The check returns the saved username as UniqueUsername, and that is the key
        // GetEventViewClientSettings takes.
        var check = await facade.CheckIfEventViewClientIsActivated(id, new Version(2, 1), "Ward 5 desk", new Version(1, 0));
        var settings = await facade.GetEventViewClientSettings(check.UniqueUsername);

        Assert.True(check.Activated);
        Assert.False(check.IdNotFound);
        Assert.Equal("desk5", check.UniqueUsername);
        Assert.Equal("5", settings.PairedConsoleSourceId);
        // An id that was never registered reports IdNotFound rather than throwing.
        Assert.True((await facade.CheckIfEventViewClientIsActivated(Guid.NewGuid(), new Version(2, 1), "Unknown", new Version(1, 0))).IdNotFound);
    }

    [Fact]
    public async Task AllowedDispatcherModeIsKept_AndTheClientStaysAsItWas()
    {
        var id = await facade.NewEventViewClient(Guid.NewGuid(), "Dispatch desk", "PC6", new Version(2, 1), new Version(1, 0));

        await facade.SetAllowDispatcherMode(id, true);

        Assert.True(await facade.IsDispatchClient(id));
        var client = await facade.GetEventViewClient(id);
        // Setting the dispatcher flag leaves the creation values alone, and Version(2, 1) reads
        // back as "2.1".
        Assert.Equal("Dispatch desk", client.Description);
        Assert.Equal("2.1", client.Version);
    }

    [Fact]
    public async Task UserAndLocationAreLookedUpById()
    {
        // The look-ups read these dictionaries by key, so the ids used as keys must match the Ids
        // inside the contracts.
        server.EventAggregator.Users[7] = new UserDataContract { Id = 7, FirstName = "Ann", LastName = "Lee" };
        server.EventAggregator.Locations[3] = new LocationDataContract { Id = 3, Name = "Ward 3" };

        // GetUser's converter (004's AutoMapper set-up) loads WPF types, which Mono lacks; the request it
        // makes is made here as the facade makes it, with the facade's signed-in user.
        var site = new SiteSettings { ServerUrl = ClaimsIdentitySessionManager.ServerUrl, ServerPort = int.Parse(ClaimsIdentitySessionManager.ServerPort) };
        // Builds the API client from the signed-in user and the session's server URL and port,
        // then asks for user 7 directly.
        var user = await new EventAggregatorApiClient(await facade.GetCurrentUser(), site).UniteApi.ApiUniteUserUserIdGetAsync(7);
        var location = await facade.GetLocation(3, null);

        Assert.Equal("Lee", user.LastName);
        Assert.Equal("Ward 3", location.Name);
    }
}
