/*
 * Wraps one DeviceAddressModel and turns its user, device type, kind and organization into display
 * strings, falling back to an empty string or a dash when parts are missing; ToString joins four
 * of them into one line.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    /// <summary>
    /// Catch net device gui model.
    /// </summary>
    public class CatchNetDeviceGuiModel
    {
        /// <summary>
        /// Assigned only in the constructor and read by every getter.
        /// </summary>
        private DeviceAddressModel device;

        public CatchNetDeviceGuiModel(DeviceAddressModel deviceAddress)
        {
            device = deviceAddress;
        }

        /// <summary>
        /// Gets device CallId.
        /// </summary>
        public string CallId
        {
            get
            {
                // A missing user and a null or empty CallId both yield an empty string, so this
                // never returns null.
                if (device.User == null || string.IsNullOrEmpty(device.User.CallId))
                {
                    return string.Empty;
                }
                return device.User.CallId;
            }
        }

        /// <summary>
        /// Gets device type.
        /// </summary>
        public string DeviceType
        {
            get
            {
                if (device.DeviceTypeWithCategory == null)
                {
                    return string.Empty;
                }
                // The name is wrapped in parentheses, so a type named Pager shows as (Pager).
                return $"({device.DeviceTypeWithCategory.Name})";
            }
        }

        /// <summary>
        /// Gets user name.
        /// </summary>
        public string UserName
        {
            get
            {
                // Only Personal and Shared devices show a user name, written last name first; any
                // other kind shows a dash, and a Personal or Shared device without a user shows an
                // empty string.
                if (device.Kind == DeviceAddressKindModel.Personal || device.Kind == DeviceAddressKindModel.Shared)
                {
                    if (device.User == null)
                    {
                        return string.Empty;
                    }
                    return $"{device.User.LastName} {device.User.FirstName}";
                }
                return "-";
            }
        }

        /// <summary>
        /// Gets device kind.
        /// </summary>
        public string DeviceKind
        {
            get { return device.Kind.ToString(); }
        }

        /// <summary>
        /// Gets unit name.
        /// </summary>
        public string UnitName
        {
            get
            {
                if (device.Organization == null)
                {
                    return string.Empty;
                }
                return device.Organization.Name;
            }
        }

        public DeviceAddressModel DeviceAddress
        {
            get { return device; }
        }

        public override string ToString()
        {
            // The four values are always joined with single spaces, so empty parts leave extra
            // spaces in the result.
            return $"{CallId} {UserName} {UnitName} {DeviceType}";
        }
    }
}
