/*
 * Extends the adapter assignment update command with the description of the application it belongs
 * to.
 */
using System.Net.Sockets;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class AssignAdapterContract : AssignAdapterUpdateCommand
    {
        [DataMember]
        public string ApplicationDescription { get; set; }
    }
}
