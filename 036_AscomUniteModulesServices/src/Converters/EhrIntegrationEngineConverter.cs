/*
 * Copies an integration engine endpoint from the service model into the module model, taking IP
 * and port as they are and rebuilding the message prototype so that only its data string carries
 * over.
 */
using System;
using Ascom.Unite.Modules.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// The converter from <see cref="Ascom.Unite.Services.DataContracts.IntegrationEngineDataContract" /> to <see cref="Ascom.Unite.Modules.Services.DataContracts.IntegrationEngineDataContract" />
    /// </summary>
    public static class EhrIntegrationEngineConverter
    {
        /// <summary>
        /// Converts <see cref="Ascom.Unite.Services.DataContracts.IntegrationEngineDataContract" /> to <see cref="Ascom.Unite.Modules.Services.DataContracts.IntegrationEngineDataContract" />
        /// </summary>
        /// <param name="serviceDataContract">The <see cref="Ascom.Unite.Services.DataContracts.IntegrationEngineDataContract" /> instance.</param>
        /// <returns><see cref="Ascom.Unite.Modules.Services.DataContracts.IntegrationEngineDataContract" /> instance</returns>
        /// <exception cref="ArgumentNullException">serviceDataContract</exception>
        public static IntegrationEngineDataContract Convert(this Ascom.Unite.Services.DataContracts.IntegrationEngineDataContract serviceDataContract)
        {
            if (serviceDataContract == null)
            {
                throw new ArgumentNullException(nameof(serviceDataContract));
            }

            // A new prototype object is always built, so the result never shares the source
            // prototype; if the source MessagePrototype is null, reading DataString throws
            // NullReferenceException, as the guard above checks only the contract itself.
            IntegrationEngineDataContract result = new IntegrationEngineDataContract
            {
                Ip = serviceDataContract.Ip,
                Port = serviceDataContract.Port,
                MessagePrototype = new MessagePrototypeDataContract
                {
                    DataString = serviceDataContract.MessagePrototype.DataString
                },
            };

            return result;
        }
    }
}
