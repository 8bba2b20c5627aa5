/*
 * Holds the add, update and delete requests for an external application, keyed by a Guid. All
 * three Validate methods return true, so the Required attributes are not checked here. Update
 * inherits every member and the check from Add, and Version carries no DataMember attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;



namespace Ascom.Unite.Services.Commands.Commands
{
    public class ExternalApplicationAddCommand : Command
    {
        [Required]
        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [Required]
        [DataMember]
        public string Name { get; set; }

        public string Version { get; set; }

        public override bool Validate()
        {
            return true;
        }
    }



    public class ExternalApplicationUpdateCommand : ExternalApplicationAddCommand
    { }



    public class ExternalApplicationDeleteCommand : Command
    {
        [DataMember]
        [Required]
        public Guid ApplicationIdentifier { get; set; }



        public override bool Validate()
        {
            return true;
        }
    }
}
