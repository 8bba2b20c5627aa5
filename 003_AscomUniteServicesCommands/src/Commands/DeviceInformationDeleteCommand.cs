/*
 * Describes a request to delete device information, identified either by a numeric Id or by a
 * string Identifier, with each constructor setting one of them. Validate requires exactly one of
 * the two to be given.
 */
using System.Collections.Generic;
using System.Linq;



namespace Ascom.Unite.Services.Commands.Commands
{
    using System.Runtime.Serialization;



    [DataContract]
    public class DeviceInformationDeleteCommand : Command
    {
        public DeviceInformationDeleteCommand(int id)
        {
            Id = id;
        }

        public DeviceInformationDeleteCommand(string identifier)
        {
            Identifier = identifier;

        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Identifier { get; set; }



        public override string ToString()
        {
            return GetType().Name;
        }

        public override bool Validate()

        {
            Errors = new Dictionary<string, string>();

            // The two checks share one key but can never both fire, since one needs Id at or below
            // zero and the other needs Id above zero. Add therefore never meets a duplicate key.
            if (Id <= 0 && string.IsNullOrEmpty(Identifier))
            {
                Errors.Add("Id or Identifier", "Device information Id or Identifier must be specified.");
            }

            if (Id > 0 && !string.IsNullOrEmpty(Identifier))
            {
                Errors.Add("Id or Identifier", "Device information Id and Identifier may not both be specified.");
            }

            return !Errors.Any();
        }
    }
}
