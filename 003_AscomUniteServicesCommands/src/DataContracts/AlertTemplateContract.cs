/*
 * Exposes the alert template update command unchanged as a data contract.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.Commands;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AlertTemplateContract : UpdateAlertTemplateCommand
    {
    }
}
