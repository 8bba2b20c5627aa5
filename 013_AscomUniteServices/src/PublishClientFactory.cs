/*
 * Creates an in-process or a regular publish client, depending on the UseInProcessService app
 * setting. The setting is read once per process in the static constructor.
 */
using System.Configuration;

namespace Ascom.Unite.Services
{
    public class PublishClientFactory : IPublishClientFactory
    {
        static readonly bool UseInProcessService;

        static PublishClientFactory()
        {
            // A missing or non-boolean value leaves in-process mode off. bool.TryParse ignores
            // case, so "True" and "true" both enable it.
            if (!bool.TryParse(ConfigurationManager.AppSettings.Get("UseInProcessService"), out UseInProcessService))
            {
                UseInProcessService = false;
            }
        }

        public IPublishClient Create()
        {
            IPublishClient client;

            if (UseInProcessService)
            {
                client = new PublishClientInProcess();
            }
            else
            {
                client = new PublishClient();
            }

            return client;
        }
    }
}
