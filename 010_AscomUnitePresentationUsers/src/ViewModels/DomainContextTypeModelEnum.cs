using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// Names this module uses for values of <see cref="ActiveDirectoryDomainContextTypeModel"/>: the directory
    /// kind SCIM is how Microsoft Entra ID users come in.
    /// </summary>
    public static class DomainContextTypeModelEnum
    {
        public const int SystemForCrossDomainIdentityManagement = ActiveDirectoryDomainContextTypeModel.SCIM;

        public const int MicrosoftEntraId = ActiveDirectoryDomainContextTypeModel.SCIM;
    }
}
