/*
 * Deletes one alert, using the Id inherited from SendDeleteAlertCommand. Validate returns whatever
 * SendUpdateAlertCommand.ValidateId reports for that Id and the shared Errors.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteAlertCommand : SendDeleteAlertCommand
    {
        public override string ToString()
        {
            return $"DeleteAlertCommand id: {Id}";
        }

        public override bool Validate()
        {
            return SendUpdateAlertCommand.ValidateId(Id, Errors);
        }
    }
}
