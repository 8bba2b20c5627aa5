/*
 * Builds the data contract for a license utilization record, copying software type, key and
 * consumed count, and converting the site when one is set.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class LicenseUtilizationRecordConverter
    {
        public static LicenseUtilizationRecordDataContract Convert(this LicenseUtilizationRecord licenseUtilizationRecord)
        {
            return new LicenseUtilizationRecordDataContract
            {
                Id = licenseUtilizationRecord.Id,
                Site = licenseUtilizationRecord.Site != null ? licenseUtilizationRecord.Site.Convert() : null,
                SoftwareType = licenseUtilizationRecord.SoftwareType,
                LicenseKey = licenseUtilizationRecord.LicenseKey,
                ConsumedCount = licenseUtilizationRecord.ConsumedCount
            };
        }
    }
}
