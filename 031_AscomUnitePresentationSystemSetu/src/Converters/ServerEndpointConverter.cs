/*
 * Copies the endpoint's Id, Host, Port and Timestamp between the facade endpoint model and its UI
 * model, one overload for each direction. A null input gives null.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts between <see cref="ServerEndpointModel"/> and <see cref="ServerEndpointUiModel"/>.
    /// </summary>
    public static class ServerEndpointConverter
    {
        public static ServerEndpointUiModel Convert(ServerEndpointModel model)
        {
            // Only these four members are copied. A member added to both models must be added to
            // both overloads.
            return model == null ? null : new ServerEndpointUiModel { Id = model.Id, Host = model.Host, Port = model.Port, Timestamp = model.Timestamp };
        }

        public static ServerEndpointModel Convert(ServerEndpointUiModel model)
        {
            return model == null ? null : new ServerEndpointModel { Id = model.Id, Host = model.Host, Port = model.Port, Timestamp = model.Timestamp };
        }
    }
}
