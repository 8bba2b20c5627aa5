namespace Ascom.Unite.Services
{
    using System.IdentityModel.Selectors;
    using System.Security.Claims;
    using System.ServiceModel;

    /// <summary>
    /// Abstracts the required member for the AscomService
    /// </summary>
    public interface IClaimsIdentityProxy
    {
        /// <summary>
        /// The identity of a user that was successfully authenticated using a
        /// <see cref="UserNamePasswordValidator">UserNamePasswordValidator</see>.
        /// </summary>
        ClaimsIdentity Identity { get; }
    }
}
