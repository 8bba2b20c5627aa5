using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateCategoryCommand : Command
    {
        /// <summary>
        /// The constructor leaves Timestamp, IsComposite and CompositeParts at their defaults, so a
        /// constructed instance validates as a plain category until IsComposite is set.
        /// </summary>
        public UpdateCategoryCommand(int id, string ip, string service, string serviceExtension, string name,
            bool broadcast = false, bool multicast = false)
        {
            Id = id;
            Ip = ip;
            Service = service;
            ServiceExtension = serviceExtension;
            Name = name;
            Broadcast = broadcast;
            Multicast = multicast;
        }

        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Validate does not check Timestamp, so a null value passes.
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Ip { get; set; }

        [DataMember]
        public string Service { get; set; }

        [DataMember]
        public string ServiceExtension { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Broadcast { get; set; }

        [DataMember]
        public bool Multicast { get; set; }

        [DataMember]
        public bool IsComposite { get; set; }

        [DataMember]
        public IEnumerable<CategoryCompositePartContract> CompositeParts { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            // Only zero fails, so a negative Id is accepted.
            if (Id == 0)
            {
                Errors.Add(nameof(Id), "Not a valid category");
            }

            if (IsComposite)
            {
                if (Ip != "0.0.0.0")
                {
                    Errors.Add(nameof(Ip), "Ip should be 0.0.0.0 for composite categories");
                }

                foreach (var composite in CompositeParts)
                {
                    if (composite.Ip.IsIPv4() == false)
                    {
                        // Indexer assignment collapses several bad parts into one entry and avoids
                        // the duplicate-key exception that Add would throw.
                        Errors[nameof(CompositeParts)] = "Invalid IP address found";
                    }
                }
            }
            else if (Ip.IsIPv4() == false)
            {
                Errors.Add(nameof(Ip), "Not a valid IP address");
            }

            return Errors.Any() == false;
        }
    }
}
