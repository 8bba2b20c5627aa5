/*
 * Deletes one alert template by Id. Validate hands the Id and Errors to
 * SendUpdateAlertCommand.ValidateId and returns its result. ToString shows only the Id.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteAlertTemplateCommand : Command
    {
        [DataMember]
        public int Id { get; set; }

        public override string ToString()
        {
            return $"DeleteAlertTemplateCommand id: {Id}";
        }

        public override bool Validate()
        {
            return SendUpdateAlertCommand.ValidateId(Id, Errors);
        }
    }
}
