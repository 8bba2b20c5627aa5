/*
 * Same fields and checks as CompetenceCredentialUpdateCommand under a separate type name.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class CompetenceCredentialUpdateWithAbbreviationFixCommand : CompetenceCredentialUpdateCommand
    {
    }
}
