/*
 * Contract for an application holding licensed products keyed by string, with an asynchronous
 * reload.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Common
{
    public interface ILicensedApplication
    {
        IDictionary<string, LicensedProduct> LicensedProducts { get; }

        Task ReloadLicensedProducts();
    }
}
