/*
 * Defines add, update and delete commands for an assign adapter, each identified by application
 * identifier and organization. The update command inherits every add field and adds Id and
 * Timestamp. The delete command carries only identifiers and the timestamp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// The command that adds the assign adapter
    /// </summary>
    public class AssignAdapterAddCommand : Command
    {
        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Guid IconId { get; set; }

        /// <summary>
        /// The id lists have no initializer, so they stay null unless they are set.
        /// </summary>
        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        [DataMember]
        public IEnumerable<int> AssignmentRoleIds { get; set; }

        /// <summary>
        /// Accepts every command; no field, including the name or the id lists, is checked here.
        /// </summary>
        public override bool Validate()
        {
            return true;
        }
    }

    /// <summary>
    /// The command that updates the assign adapter
    /// </summary>
    public class AssignAdapterUpdateCommand : AssignAdapterAddCommand
    {
        [DataMember, Required]
        public int Id { get; set; }

        /// <summary>
        /// The update and delete commands both mark Id and Timestamp as Required, but their
        /// Validate methods return true without reading them.
        /// </summary>
        [DataMember, Required]
        public byte[] Timestamp { get; set; }

        public override bool Validate()
        {
            return true;
        }
    }

    /// <summary>
    /// The command that deletes the assign adapter
    /// </summary>
    public class AssignAdapterDeleteCommand : Command
    {
        [DataMember, Required]
        public int Id { get; set; }

        [DataMember, Required]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        public override bool Validate()
        {
            return true;
        }
    }
}
