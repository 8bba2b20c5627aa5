/*
 * Same fields and validation as CompetenceCredentialAddCommand under a separate type name.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class CompetenceCredentialAddWithAbbreviationFixCommand : CompetenceCredentialAddCommand
    {
    }
}
