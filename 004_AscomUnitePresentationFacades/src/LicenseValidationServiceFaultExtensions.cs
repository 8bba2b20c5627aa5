/*
 * Turns a license validation fault into a localized message. Localize picks a resource name from
 * the fault's SoftwareType and Key. Names for count limits are formatted with the fault's Count,
 * while names for flags are returned as looked up. Any pair not listed, including a known type
 * with an unlisted key, falls through to a generic message built from the type, the key and, when
 * nonzero, the count. Every lookup goes through one ResourceManager over the assembly's
 * LocalizationResource table.
 */
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace Ascom.Unite.Presentation.Facades
{
    public static class LicenseValidationServiceFaultExtensions
    {
        /// <summary>
        /// The base name points at the LocalizationResource table embedded in this assembly. The
        /// manager is created once and shared by every lookup.
        /// </summary>
        private static readonly ResourceManager ResourceManager = new ResourceManager("Ascom.Unite.Presentation.Facades.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        /// <summary>
        /// A null fault throws NullReferenceException at the first property read, since an
        /// extension method can be called on null. A null SoftwareType or Key matches no case and
        /// ends in the generic message.
        /// </summary>
        public static string Localize(this LicenseValidationServiceFault serviceFault)
        {
            // The outer switch is on the type code and the inner on the key. Each inner break
            // hands the pair to the generic message at the end instead of returning.
            switch (serviceFault.SoftwareType)
            {
                // Type 3E has one count key and two keys whose messages take no count.
                case "3E":
                    switch (serviceFault.Key)
                    {
                        // Keys beginning with b are looked up through Format, so Count is not
                        // placed in their text; keys beginning with n go through FormatWithCount.
                        case "bEnableUniteAM":
                            return Format("LicenseValidationServiceFault_3E_bEnableUniteAM");
                        case "nManagedSites":
                            // Example: a Count of 12 becomes argument {0} of this resource,
                            // formatted with the current culture.
                            return FormatWithCount("LicenseValidationServiceFault_3E_nManagedSites", serviceFault.Count);
                        case "bLicType":
                            // bLicType also appears under 3D and 45, each with its own resource
                            // name, so the same key reads differently per type.
                            return Format($"LicenseValidationServiceFault_3E_bLicType");
                    }
                    // A 3E fault with any other key is not localized specifically and gets the
                    // generic text.
                    break;
                // Types 3A and 3C each map a single count key.
                case "3A":
                    switch (serviceFault.Key)
                    {
                        case "nSmartdevIM":
                            return FormatWithCount("LicenseValidationServiceFault_3A_nSmartdevIM", serviceFault.Count);
                    }
                    break;
                case "3C":
                    switch (serviceFault.Key)
                    {
                        case "nLegacyMsgdev":
                            return FormatWithCount($"LicenseValidationServiceFault_3C_nLegacyMsgdev", serviceFault.Count);
                    }
                    break;
                // Type 3D has one count key and one flag key.
                case "3D":
                    switch (serviceFault.Key)
                    {
                        case "nS900dev":
                            return FormatWithCount("LicenseValidationServiceFault_3D_nS900dev", serviceFault.Count);
                        case "bLicType":
                            return Format($"LicenseValidationServiceFault_3D_bLicType");
                    }
                    break;
                // Types 45 and 44 pair an nIntegr key with an nLoc key, and both take the count.
                case "45":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrTCNC":
                            return FormatWithCount($"LicenseValidationServiceFault_45_nIntegrTCNC", serviceFault.Count);
                        case "nLocTCNC":
                            return FormatWithCount($"LicenseValidationServiceFault_45_nLocTCNC", serviceFault.Count);
                        case "bLicType":
                            return Format($"LicenseValidationServiceFault_45_bLicType");
                    }
                    break;
                case "44":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrRBNC":
                            return FormatWithCount($"LicenseValidationServiceFault_44_nIntegrRBNC", serviceFault.Count);
                        case "nLocRBNC":
                            return FormatWithCount($"LicenseValidationServiceFault_44_nLocRBNC", serviceFault.Count);
                        // The only flag key besides bLicType and bEnableUniteAM; like them, it is
                        // looked up without the count.
                        case "bShAssignRBNC":
                            return Format($"LicenseValidationServiceFault_44_bShAssignRBNC");
                    }
                    break;
                // Types 4B, 4C, 43, 3F, 41, 40, 42 and 4D follow the same nIntegr and nLoc
                // pairing. Case order does not affect the result, since every label is a distinct
                // string.
                case "4B":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrTelliNC":
                            return FormatWithCount($"LicenseValidationServiceFault_4B_nIntegrTelliNC", serviceFault.Count);
                        case "nLocTelliNC":
                            return FormatWithCount($"LicenseValidationServiceFault_4B_nLocTelliNC", serviceFault.Count);
                    }
                    break;
                case "4C":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrHRNC":
                            return FormatWithCount($"LicenseValidationServiceFault_4C_nIntegrHRNC", serviceFault.Count);
                        case "nLocHRNC":
                            return FormatWithCount($"LicenseValidationServiceFault_4C_nLocHRNC", serviceFault.Count);
                    }
                    break;
                case "43":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrGEPM":
                            return FormatWithCount($"LicenseValidationServiceFault_43_nIntegrGEPM", serviceFault.Count);
                        case "nLocGEPM":
                            return FormatWithCount($"LicenseValidationServiceFault_43_nLocGEPM", serviceFault.Count);
                    }
                    break;
                case "3F":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrPhilipsPM":
                            return FormatWithCount($"LicenseValidationServiceFault_3F_nIntegrPhilipsPM", serviceFault.Count);
                        case "nLocPhilipsPM":
                            return FormatWithCount($"LicenseValidationServiceFault_3F_nLocPhilipsPM", serviceFault.Count);
                    }
                    break;
                case "41":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrSpacelabsPM":
                            return FormatWithCount($"LicenseValidationServiceFault_41_nIntegrSpacelabsPM", serviceFault.Count);
                        case "nLocSpacelabsPM":
                            return FormatWithCount($"LicenseValidationServiceFault_41_nLocSpacelabsPM", serviceFault.Count);
                    }
                    break;
                case "40":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrMindrayPM":
                            return FormatWithCount($"LicenseValidationServiceFault_40_nIntegrMindrayPM", serviceFault.Count);
                        case "nLocMindrayPM":
                            return FormatWithCount($"LicenseValidationServiceFault_40_nLocMindrayPM", serviceFault.Count);
                    }
                    break;
                case "42":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrNKPM":
                            return FormatWithCount($"LicenseValidationServiceFault_42_nIntegrNKPM", serviceFault.Count);
                        case "nLocNKPM":
                            return FormatWithCount($"LicenseValidationServiceFault__nLocNKPM", serviceFault.Count);
                    }
                    break;
                case "4D":
                    switch (serviceFault.Key)
                    {
                        case "nIntegrLIS":
                            return FormatWithCount($"LicenseValidationServiceFault_4D_nIntegrLIS", serviceFault.Count);
                        case "nLocLIS":
                            return FormatWithCount($"LicenseValidationServiceFault_4D_nLocLIS", serviceFault.Count);
                    }
                    break;
                // Types 46 through 6F each have a single count key, except 52, which has two.
                case "46":
                    switch (serviceFault.Key)
                    {
                        case "nUnitsStaffAlloc":
                            return FormatWithCount($"LicenseValidationServiceFault_46_nUnitsStaffAlloc", serviceFault.Count);
                    }
                    break;
                case "4E":
                    switch (serviceFault.Key)
                    {
                        case "nUsersView":
                            return FormatWithCount($"LicenseValidationServiceFault_4E_nUsersView", serviceFault.Count);
                    }
                    break;
                case "4F":
                    switch (serviceFault.Key)
                    {
                        case "nExtMsgdev":
                            return FormatWithCount($"LicenseValidationServiceFault_4F_nExtMsgdev", serviceFault.Count);
                    }
                    break;
                case "50":
                    switch (serviceFault.Key)
                    {
                        case "nCiscoMsgdev":
                            return FormatWithCount($"LicenseValidationServiceFault_50_nCiscoMsgdev", serviceFault.Count);
                    }
                    break;
                case "52":
                    switch (serviceFault.Key)
                    {
                        // In type 52 the two keys end in different suffixes, unlike the matching
                        // pairs above, and each has its own resource name.
                        case "nIntegrOLPRTLS":
                            return FormatWithCount($"LicenseValidationServiceFault_52_nIntegrOLPRTLS", serviceFault.Count);
                        case "nLocRTLSiNC":
                            return FormatWithCount($"LicenseValidationServiceFault_52_nLocRTLSiNC", serviceFault.Count);
                    }
                    break;
                case "64":
                    switch (serviceFault.Key)
                    {
                        case "nCollUsers":
                            return FormatWithCount($"LicenseValidationServiceFault_64_nCollUsers", serviceFault.Count);
                    }
                    break;
                case "6D":
                    switch (serviceFault.Key)
                    {
                        case "nCollUsersBYODwVoIP":
                            return FormatWithCount($"LicenseValidationServiceFault_6D_nCollUsersBYODwVoIP", serviceFault.Count);
                    }
                    break;
                case "74":
                    switch (serviceFault.Key)
                    {
                        case "nMyco3Msgdev":
                            return FormatWithCount($"LicenseValidationServiceFault_74_nMyco3Msgdev", serviceFault.Count);
                    }
                    break;
                case "6B":
                    switch (serviceFault.Key)
                    {
                        case "nMyco3PersAlarmdev":
                            return FormatWithCount($"LicenseValidationServiceFault_6B_nMyco3PersAlarmdev", serviceFault.Count);
                    }
                    break;
                case "6F":
                    switch (serviceFault.Key)
                    {
                        case "nAxessAlerts":
                            return FormatWithCount($"LicenseValidationServiceFault_6F_nAxessAlerts", serviceFault.Count);
                    }
                    break;
                // Unlisted type codes, including null, fall through to the generic message.
                default:
                    break;
            }
            // Example: type 4E with key nOther and Count 3 uses the CountExceeded text with
            // {0}=4E, {1}=nOther and {2}=3. With Count 0, the plain generic text gets only {0} and
            // {1}.
            return serviceFault.Count != 0
                ? string.Format(CultureInfo.CurrentCulture, ResourceManager.GetStringSafe("LicenseValidationServiceFault_Generic_CountExceeded"), serviceFault.SoftwareType, serviceFault.Key,
                    serviceFault.Count)
                : string.Format(CultureInfo.CurrentCulture, ResourceManager.GetStringSafe("LicenseValidationServiceFault_Generic"), serviceFault.SoftwareType, serviceFault.Key);
        }

        private static string FormatWithCount(string name, int count)
        {
            // Count fills placeholder {0} of the looked-up text, formatted with CurrentCulture.
            return string.Format(CultureInfo.CurrentCulture, ResourceManager.GetStringSafe(name), count);
        }

        private static string Format(string name)
        {
            // Returns the looked-up text without string.Format, so any braces in it are left as
            // written.
            return ResourceManager.GetStringSafe(name);
        }
    }
}
