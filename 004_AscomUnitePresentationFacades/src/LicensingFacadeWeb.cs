/*
 * Exposes licensing service operations as tasks. Each method hands the inherited FromAsync one
 * lambda that starts the matching Begin call on the service client and another that completes it
 * with the End call. Methods that take an error callback pass it on, while the three query methods
 * without one pass nothing. Every call goes through the relative service endpoint given to the
 * base constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades
{
  public class LicensingFacadeWeb : FacadeWeb<ILicensingServiceAsync>, ILicensingFacade
  {
    /// <summary>
    /// Built once when the type is initialized, and returned by Instance. The public constructor
    /// still lets callers create separate instances with the same endpoint.
    /// </summary>
    private static readonly LicensingFacadeWeb Facade = new LicensingFacadeWeb();

    public LicensingFacadeWeb()
      : base(new Uri("Services/LicensingServiceHost.svc", UriKind.Relative))
    {

    }

    public static LicensingFacadeWeb Instance
    {
      get { return Facade; }
    }

    /// <summary>
    /// The raw file bytes go to the service unchanged; the task carries no result, only completion
    /// or failure.
    /// </summary>
    public virtual Task ImportLicense(byte[] fileData, Func<Exception, bool> error = null)
    {
      return FromAsync(
        (client, callback) => client.BeginImportLicense(fileData, callback, null),
        (client, asyncResult) => client.EndImportLicense(asyncResult),
        error);
    }

    /// <summary>
    /// Unlike most methods here, no error callback is accepted, so FromAsync is called without one;
    /// a null result means the service returned no value for the key.
    /// </summary>
    public virtual Task<int?> GetLicensedValue(string softwareType, string key)
    {
      return FromAsync(
        (client, callback) => client.BeginGetLicensedValue(softwareType, key, callback, null),
        (client, asyncResult) => client.EndGetLicensedValue(asyncResult));
    }

    /// <summary>
    /// Same as GetLicensedValue, with siteId passed to the service to narrow the lookup to one
    /// site.
    /// </summary>
    public virtual Task<int?> GetLicensedValueForSite(string softwareType, string key, int siteId)
    {
      return FromAsync(
        (client, callback) => client.BeginGetLicensedValueForSite(softwareType, key, siteId, callback, null),
        (client, asyncResult) => client.EndGetLicensedValueForSite(asyncResult));
    }

    /// <summary>
    /// Select is deferred, so LicensedProductConverter.Convert runs only when the caller enumerates
    /// the result, and again on every new enumeration; no error callback is passed.
    /// </summary>
    public virtual Task<IEnumerable<LicensedProduct>> GetLicensedProducts()
    {
      return FromAsync(
        (client, callback) => client.BeginGetLicensedProducts(callback, null),
        (client, asyncResult) => client.EndGetLicensedProducts(asyncResult).Select(item => LicensedProductConverter.Convert(item)));

    }

    /// <summary>
    /// Conversion is deferred the same way as in GetLicensedProducts, but here the error callback
    /// is passed through.
    /// </summary>
    public virtual Task<IEnumerable<LicensedProduct>> SeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts(Func<Exception, bool> error = null)
    {
      return FromAsync(
        (client, callback) => client.BeginSeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts(callback, null),
        (client, asyncResult) => client.EndSeedLicenseUtilizationRecordsIfNecessaryAndGetLicensedProducts(asyncResult).Select(item => LicensedProductConverter.Convert(item)),
        error);
    }

    public virtual Task DeleteLicense(int licenseId, Func<Exception, bool> error = null)
    {
      return FromAsync(
        (client, callback) => client.BeginDeleteLicense(licenseId, callback, null),
        (client, asyncResult) => client.EndDeleteLicense(asyncResult),
        error);
    }
    
    /// <summary>
    /// Returns the service data contract as is, with no converter applied.
    /// </summary>
    public virtual Task<LocationLicenseDataContract> GetLocationsConditionLicenseInfo(int integrationsId, Func<Exception, bool> error = null)
    {
      return FromAsync(
        (client, callback) => client.BeginGetLocationsConditionLicenseInfo(integrationsId, callback, null),
        (client, asyncResult) => client.EndGetLocationsConditionLicenseInfo(asyncResult),
        error);
    }

    public virtual Task AssertLicenseEntryAndStoreConsumedCount(string softwareType, string licenseKey, int count, Func<Exception, bool> error = null)
    {
      return FromAsync(
        (client, callback) => client.BeginAssertLicenseEntryAndStoreConsumedCount(softwareType, licenseKey, count, callback, null),
        (client, asyncResult) => client.EndAssertLicenseEntryAndStoreConsumedCount(asyncResult),
        error);
    }

    /// <summary>
    /// Same as AssertLicenseEntryAndStoreConsumedCount, with siteId also sent to the service.
    /// </summary>
    public virtual Task AssertLicenseEntryAndStoreConsumedCountBySite(string softwareType, string licenseKey, int count, int siteId, Func<Exception, bool> error = null)
    {
      return FromAsync(
        (client, callback) => client.BeginAssertLicenseEntryAndStoreConsumedCountBySite(softwareType, licenseKey, count, siteId, callback, null),
        (client, asyncResult) => client.EndAssertLicenseEntryAndStoreConsumedCountBySite(asyncResult),
        error);
    }
  }
}
