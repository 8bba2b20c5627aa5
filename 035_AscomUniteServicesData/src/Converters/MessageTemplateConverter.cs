/*
 * Maps a MessageTemplate to a contract holding only its Id and Name; there is no reverse mapping.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class MessageTemplateConverter
    {
        public static MessageTemplateDataContract Convert(this MessageTemplate mt)
        {
            return new MessageTemplateDataContract
            {
                Id = mt.Id,
                Name = mt.Name
            };
        }
    }
}
