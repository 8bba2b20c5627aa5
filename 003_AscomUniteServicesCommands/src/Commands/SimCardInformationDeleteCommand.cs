using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Deletes a SIM card record by id. The id must be positive.
    /// </summary>
    [DataContract()]
    public class SimCardInformationDeleteCommand : Command
    {
        /// <summary>
        /// The id is set through the constructor. Validate still rejects zero or negative values.
        /// </summary>
        public SimCardInformationDeleteCommand(int id)
        {
            Id = id;
        }

        [DataMember]
        public int Id { get; set; }

        public override string ToString() => GetType().Name;

        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <remarks>
        /// If the operation is not valid, the Error dictionary will provide a detailed description.
        /// </remarks>
        /// <returns><c>true</c> if the data can be used in a command else <c>false</c></returns>
        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "SimCard information id must be specified");
            }
            return !Errors.Any();
        }
    }

}
