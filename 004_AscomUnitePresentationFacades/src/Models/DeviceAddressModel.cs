/*
 * Binds one device address: its numbers and identifiers, the owning user, the site, the
 * organization and the device type with category it belongs to. Whether the call id, local number,
 * public number and number address may be edited, and which label each field shows, is derived
 * from the device type's comma-separated UserEdit and InputNumberFormat strings. These fields sit
 * at positions 0 to 3, in that order. All of these derived properties read deviceTypeWithCategory,
 * so its setter raises change notification for each of them, along with ModuleName and
 * IsInformational. GetFieldType classifies a position using both strings, while Parse reads only
 * UserEdit to supply the labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class DeviceAddressModel : TimestampModel
    {
        private int id;
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Follows the chain without null checks. DeviceTypeWithCategory, its Category and that
        /// category's Module must all be set before this is read, or a NullReferenceException is
        /// thrown.
        /// </summary>
        public string ModuleName
        {
            get
            {
                return this.deviceTypeWithCategory.Category.Module.Name;
            }
        }

        private DeviceAddressKindModel kind;
        public DeviceAddressKindModel Kind
        {
            get
            {
                return kind;
            }
            set
            {
                kind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        private string inputNumber;
        public string InputNumber
        {
            get
            {
                return inputNumber;
            }
            set
            {
                inputNumber = value;
                OnPropertyChanged(() => InputNumber);
            }
        }

        private string callId;
        public string CallId
        {
            get
            {
                return callId;
            }
            set
            {
                callId = value;
                OnPropertyChanged(() => CallId);
            }
        }

        private string deviceId;
        public string DeviceId
        {
            get
            {
                return deviceId;
            }
            set
            {
                deviceId = value;
                OnPropertyChanged(() => DeviceId);
            }
        }

        private string localNumber;
        public string LocalNumber
        {
            get
            {
                return localNumber;
            }
            set
            {
                localNumber = value;
                OnPropertyChanged(() => LocalNumber);
            }
        }

        private string publicNumber;
        public string PublicNumber
        {
            get
            {
                return publicNumber;
            }
            set
            {
                publicNumber = value;
                OnPropertyChanged(() => PublicNumber);
            }
        }

        private string cellularNumber;
        public string CellularNumber
        {
            get
            {
                return cellularNumber;
            }
            set
            {
                cellularNumber = value;
                OnPropertyChanged(() => CellularNumber);
            }
        }

        private string numberAddress;
        public string NumberAddress
        {
            get
            {
                return numberAddress;
            }
            set
            {
                numberAddress = value;
                OnPropertyChanged(() => NumberAddress);
            }
        }

        private SiteModel site;
        public SiteModel Site
        {
            get
            {
                return site;
            }
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        private DeviceTypeWithCategoryModel deviceTypeWithCategory;
        public DeviceTypeWithCategoryModel DeviceTypeWithCategory
        {
            get
            {
                return deviceTypeWithCategory;
            }
            set
            {
                // Every property notified below reads this field. If one of these notifications
                // were dropped, that binding would keep showing the value for the previous device
                // type.
                deviceTypeWithCategory = value;
                OnPropertyChanged(() => DeviceTypeWithCategory);
                OnPropertyChanged(() => CanEditCallId);
                OnPropertyChanged(() => CanEditLocalNumber);
                OnPropertyChanged(() => CanEditPublicNumber);
                OnPropertyChanged(() => CanEditNumberAddress);
                OnPropertyChanged(() => RowDetailsAvailable);
                OnPropertyChanged(() => EditLabelCallId);
                OnPropertyChanged(() => EditLabelLocalNumber);
                OnPropertyChanged(() => EditLabelPublicNumber);
                OnPropertyChanged(() => EditLabelNumberAddress);
                OnPropertyChanged(() => ModuleName);
                OnPropertyChanged(() => IsInformational);
            }
        }

        private UserModel user;
        public UserModel User
        {
            get
            {
                return user;
            }
            set
            {
                user = value;
                OnPropertyChanged(() => User);
            }
        }

        private UserModel currentUser;
        public UserModel CurrentUser
        {
            get
            {
                return currentUser;
            }
            set
            {
                currentUser = value;
                // Notifies with a string name instead of a lambda, so renaming the property also
                // requires changing this string.
                OnPropertyChanged("CurrentUser");
            }
        }

        private bool isUserMainDeviceAddress;
        public bool IsUserMainDeviceAddress
        {
            get
            {
                return isUserMainDeviceAddress;
            }
            set
            {
                isUserMainDeviceAddress = value;
                // IsInformational reads this flag, so it is notified again here.
                OnPropertyChanged(() => IsUserMainDeviceAddress);
                OnPropertyChanged(() => IsInformational);
            }
        }

        public bool IsInformational
        {
            get
            {
                // Example: a non-main address whose type is informational gives true. The same
                // address marked as the user's main one gives false, and so does a null type.
                return !isUserMainDeviceAddress && DeviceTypeWithCategory != null && DeviceTypeWithCategory.IsInformational;
            }
        }

        /// <summary>
        /// The class GetFieldType assigns to one position. As the CanEdit properties use it, a
        /// Mandatory field is editable only when it already holds a value, a Possibility field is
        /// always editable, and Other is never editable.
        /// </summary>
        private enum FieldTypeEnum
        {
            MandatoryField,
            PossibilityField,
            Other
        }

        // indexes for UserEdit(callId, localNumber, publicNumber, numberAddress)
        private const int CallIdIndex = 0;
        /// <summary>
        /// Positions of each field in the comma-separated UserEdit and InputNumberFormat strings.
        /// Changing these changes which entry every CanEdit and EditLabel property reads.
        /// </summary>
        private const int LocalNumberIndex = 1;
        private const int PublicNumberIndex = 2;
        private const int NumberAddressIndex = 3;

        public bool CanEditCallId
        {
            get
            {
                // Stays false when there is no device type. Mandatory positions are editable only
                // when a call id is already stored, so an empty one stays read-only. Possibility
                // positions are always editable, and Other positions never are.
                bool result = false;

                if (deviceTypeWithCategory != null)
                {
                    switch (GetFieldType(deviceTypeWithCategory.DeviceType, CallIdIndex))
                    {
                        case FieldTypeEnum.MandatoryField:
                            result = !String.IsNullOrEmpty(this.CallId);
                            break;
                        case FieldTypeEnum.PossibilityField:
                            result = true;
                            break;
                        default:
                            result = false;
                            break;
                    }
                }

                return result;
            }
        }

        public bool CanEditLocalNumber
        {
            get
            {
                // Same rule as CanEditCallId, applied at position 1 and checked against
                // localNumber.
                bool result = false;

                if (deviceTypeWithCategory != null)
                {
                    switch (GetFieldType(deviceTypeWithCategory.DeviceType, LocalNumberIndex))
                    {
                        case FieldTypeEnum.MandatoryField:
                            result = !String.IsNullOrEmpty(this.localNumber);
                            break;
                        case FieldTypeEnum.PossibilityField:
                            result = true;
                            break;
                        default:
                            result = false;
                            break;
                    }
                }

                return result;
            }
        }

        public bool CanEditPublicNumber
        {
            get
            {
                // Same rule as CanEditCallId, applied at position 2 and checked against
                // publicNumber.
                bool result = false;

                if (deviceTypeWithCategory != null)
                {
                    switch (GetFieldType(deviceTypeWithCategory.DeviceType, PublicNumberIndex))
                    {
                        case FieldTypeEnum.MandatoryField:
                            result = !String.IsNullOrEmpty(this.publicNumber);
                            break;
                        case FieldTypeEnum.PossibilityField:
                            result = true;
                            break;
                        default:
                            result = false;
                            break;
                    }
                }

                return result;
            }
        }

        public bool RowDetailsAvailable
        {
            get
            {
                // The call id and number address play no part here. Details are offered when
                // either the public or the local number can be edited.
                return CanEditPublicNumber || CanEditLocalNumber;
            }
        }

        public bool CanEditNumberAddress
        {
            get
            {
                // Same rule as CanEditCallId, applied at position 3 and checked against
                // numberAddress.
                bool result = false;

                if (deviceTypeWithCategory != null)
                {
                    switch (GetFieldType(deviceTypeWithCategory.DeviceType, NumberAddressIndex))
                    {
                        case FieldTypeEnum.MandatoryField:
                            result = !String.IsNullOrEmpty(numberAddress);
                            break;
                        case FieldTypeEnum.PossibilityField:
                            result = true;
                            break;
                        default:
                            result = false;
                            break;
                    }
                }

                return result;
            }
        }

        public string EditLabelCallId
        {
            get
            {
                // Returns the trimmed UserEdit entry at position 0 as the label. It returns null
                // when there is no device type, or when the entry is missing, blank or "-".
                // Example: UserEdit "SIP, x,-,-" gives "SIP" here and "x" for
                // EditLabelLocalNumber, while the public number and number address labels get
                // null.
                if (deviceTypeWithCategory == null)
                {
                    return null;
                }

                Tuple<bool, string> callIdData = ParseCallId(deviceTypeWithCategory.DeviceType);
                return callIdData.Item2;
            }
        }

        public string EditLabelLocalNumber
        {
            get
            {
                // Same as EditLabelCallId, reading position 1.
                if (deviceTypeWithCategory == null)
                {
                    return null;
                }

                Tuple<bool, string> localNumberData = ParseLocalNumber(deviceTypeWithCategory.DeviceType);
                return localNumberData.Item2;
            }
        }

        public string EditLabelPublicNumber
        {
            get
            {
                // Same as EditLabelCallId, reading position 2.
                if (deviceTypeWithCategory == null)
                {
                    return null;
                }

                Tuple<bool, string> publicNumberData = ParsePublicNumber(deviceTypeWithCategory.DeviceType);
                return publicNumberData.Item2;
            }
        }

        public string EditLabelNumberAddress
        {
            get
            {
                // Same as EditLabelCallId, reading position 3.
                if (deviceTypeWithCategory == null)
                {
                    return null;
                }

                Tuple<bool, string> numberAddressData = ParseNumberAddress(deviceTypeWithCategory.DeviceType);
                return numberAddressData.Item2;
            }
        }

        private OrganizationModel organization;
        public OrganizationModel Organization
        {
            get
            {
                return organization;
            }
            set
            {
                organization = value;
                OnPropertyChanged(() => Organization);
            }
        }

        public override string ToString()
        {
            // Formats as "Id: CallId Kind". Example: Id 7 and CallId "1234" give "7: 1234 "
            // followed by the kind's own string form, and a null CallId prints as empty.
            return string.Format("{0}: {1} {2}", this.Id, this.CallId, this.Kind);
        }

        private static Tuple<bool, string> Parse(DeviceTypeModel deviceType, int index)
        {
            // Splits UserEdit on commas and trims each entry, treating a null UserEdit as having
            // no entries. The query is lazy, so Count and ElementAt below each run the split and
            // trim again.
            IEnumerable<string> parameters = deviceType.UserEdit == null ? Enumerable.Empty<string>() : deviceType.UserEdit.Split(',').Select(item => item.Trim());

            // Returns (true, entry) for a usable entry. It returns (false, null) when the index is
            // past the end or the entry is blank or "-". Example: "SIP, x" has only 2 entries, so
            // index 3 gives (false, null).
            if (parameters.Count() > index)
            {
                string text = parameters.ElementAt(index);
                if (string.IsNullOrWhiteSpace(text) || text.Equals("-", StringComparison.OrdinalIgnoreCase))
                {
                    return new Tuple<bool, string>(false, null);
                }

                return new Tuple<bool, string>(true, text);
            }

            return new Tuple<bool, string>(false, null);
        }

        private static FieldTypeEnum GetFieldType(DeviceTypeModel deviceType, int index)
        {
            // Compares the same position in both strings. A UserEdit entry other than "-" is
            // Mandatory when the InputNumberFormat entry is "-" and Possibility otherwise; a
            // UserEdit entry of "-" stays Other. Entries are not trimmed here, so " x" simply
            // counts as not "-". Both strings must be non-null and hold at least index + 1
            // entries, or this throws. Example with the strings below: index 0 compares "SIP"
            // against "-" and is Mandatory, index 1 compares " x" against "x" and is Possibility,
            // and index 2 is Other.
            FieldTypeEnum fieldType = FieldTypeEnum.Other;

            var inputNumberParameters = deviceType.InputNumberFormat.Split(",".ToCharArray()); // for example "-,x,-,-"
            var editParameters = deviceType.UserEdit.Split(",".ToCharArray()); // for example "SIP, x,-,-"

            if (editParameters[index] != "-" && inputNumberParameters[index] == "-")
            {
                fieldType = FieldTypeEnum.MandatoryField;
            }

            if (editParameters[index] != "-" && inputNumberParameters[index] != "-")
            {
                fieldType = FieldTypeEnum.PossibilityField;
            }

            return fieldType;
        }

        private static Tuple<bool, string> ParseCallId(DeviceTypeModel deviceType)
        {
            // Fixed-index wrappers over Parse, one per editable field, in UserEdit order.
            return Parse(deviceType, CallIdIndex);
        }

        private static Tuple<bool, string> ParseLocalNumber(DeviceTypeModel deviceType)
        {
            return Parse(deviceType, LocalNumberIndex);
        }

        private static Tuple<bool, string> ParsePublicNumber(DeviceTypeModel deviceType)
        {
            return Parse(deviceType, PublicNumberIndex);
        }

        private static Tuple<bool, string> ParseNumberAddress(DeviceTypeModel deviceType)
        {
            return Parse(deviceType, NumberAddressIndex);
        }
    }
}
