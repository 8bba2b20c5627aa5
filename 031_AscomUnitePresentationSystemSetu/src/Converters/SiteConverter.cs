/*
 * Turns a facade site model into a site UI model by creating an empty one and filling it through
 * Project. The reverse direction is a direct field copy, and null gives null either way. Project
 * can also refill an existing UI model, with the copy wrapped in calls to an optional protect
 * callback.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using System;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts between <see cref="SiteModel"/> and <see cref="SiteUiModel"/>.
    /// </summary>
    public static class SiteConverter
    {
        public static SiteUiModel Convert(SiteModel model)
        {
            if (model == null)
            {
                return null;
            }

            var site = new SiteUiModel();
            Project(model, site);
            return site;
        }

        public static SiteModel Convert(SiteUiModel model)
        {
            // The endpoint is taken from the UI model's ServerEndpoint as it is, not rebuilt from
            // ServerUiEndpoint.
            return model == null ? null : new SiteModel { Id = model.Id, Name = model.Name, Comment = model.Comment, ServerEndpoint = model.ServerEndpoint, Timestamp = model.Timestamp };
        }

        public static void Project(SiteModel source, SiteUiModel target, Action<bool> protect = null)
        {
            // protect gets true before the first assignment and false in the finally block, so it
            // is reset even if a setter throws.
            protect?.Invoke(true);
            try
            {
                target.Id = source.Id;
                target.Name = source.Name;
                target.Comment = source.Comment;
                target.Timestamp = source.Timestamp;
                // A null source endpoint leaves the target's current ServerUiEndpoint as it was
                // rather than clearing it.
                if (source.ServerEndpoint != null)
                {
                    target.ServerUiEndpoint = ServerEndpointConverter.Convert(source.ServerEndpoint);
                }
            }
            finally
            {
                protect?.Invoke(false);
            }
        }
    }
}
