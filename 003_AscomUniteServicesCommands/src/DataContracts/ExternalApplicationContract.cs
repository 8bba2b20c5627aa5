/*
 * Exposes the external application update command unchanged as a data contract.
 */
using System.ComponentModel.DataAnnotations;
using Ascom.Unite.Services.Commands.Commands;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class ExternalApplicationContract : ExternalApplicationUpdateCommand
    {
        // Intentionally left blank.
    }
}
