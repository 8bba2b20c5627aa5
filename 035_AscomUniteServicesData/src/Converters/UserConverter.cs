/*
 * Converts between the User model and UserDataContract. Populate writes contract fields onto a
 * model, turns empty values into null or the empty string, and derives a PIN hash. The Convert
 * variants are built in layers. ConvertWithoutDeviceAddressGroupsOrganizationsOrImage fills the
 * scalar fields, ConvertWithoutDeviceAddressOrImage adds sorted organizations, and
 * ConvertWithoutDeviceAddress adds the image. Two private helpers then attach device addresses,
 * shared device types, and messaging and settings groups. ConvertWithThumbnail shrinks large
 * images, and the Id/name variants and ConvertSmall build lighter contracts.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Comparers;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class UserConverter
    {
        #region Populate

        /// <summary>
        /// Both arguments must be non-null. UserName and Title are never stored as null, and a
        /// blank email address is stored as null.
        /// </summary>
        public static void Populate(this User target, UserDataContract source)
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            target.Id = source.Id;
            target.UusId = source.UusId;
            target.Firstname = source.FirstName;
            target.Lastname = source.LastName;
            target.Initials = source.Initials;
            target.CallId = source.CallId;
            target.Username = (source.UserName ?? string.Empty);
            target.Title = (source.Title ?? string.Empty);
            target.Sid = source.SidAd;
            target.IsHidden = source.IsHidden;
            target.Image = source.Image;
            target.Url = source.Url;
            target.MiddleName = source.MiddleName;
            target.EmployeeId = source.EmployeeId;
            // For example, an EmailAddress of "   " or "" is stored as null.
            target.EmailAddress = string.IsNullOrWhiteSpace(source.EmailAddress) ? null : source.EmailAddress;
            target.NumericalUserId = source.NumericalUserId;

            // A non-empty PIN is stored together with a hash built in two steps. First
            // GenerateCrypt3Hash runs over the invariant string form of UusId. Its result from
            // index 11 onward then seeds the hash of the PIN, so the hash depends on UusId as well
            // as the PIN. Substring throws if the first hash is shorter than 11 characters. A null
            // or empty PIN clears both the PIN and the hash.
            if (!string.IsNullOrEmpty(source.Pin))
            {
                var subPinHash = HashHelper.GenerateCrypt3Hash("at", source.UusId.ToStringInvariant());
                var pinHash = HashHelper.GenerateCrypt3Hash(subPinHash.Substring(11), source.Pin);

                target.Pin = source.Pin;
                target.PinHash = pinHash;
            }
            else
            {
                target.Pin = null;
                target.PinHash = null;
            }

            target.SipId = source.SipId;

            // An empty SipPassword in the contract keeps the password the model already holds
            // instead of clearing it.
            if (!string.IsNullOrEmpty(source.SipPassword))
            {
                target.SipPassword = source.SipPassword;
            }

            // This check runs after SipId was copied at 164, so a blank SipId clears the password
            // even if one was just supplied. Moving it earlier would test the old SipId.
            if (string.IsNullOrWhiteSpace(target.SipId))
            {
                target.SipPassword = string.Empty;
            }
        }

        #endregion

        #region Convert

        /// <summary>
        /// Produces the fullest contract: the scalar fields, organizations, Image and Url, device
        /// and shared addresses, shared device types, and both group lists.
        /// </summary>
        public static UserDataContract Convert(this User user)
        {
            var result = ConvertWithoutDeviceAddress(user);

            return ConvertDevicesAddressesAndSharedDeviceTypesAndMessagingGroups(user, result);
        }

        /// <summary>
        /// Same as Convert except that Image is left unset; Url and HasImage are still filled by
        /// the base conversion.
        /// </summary>
        public static UserDataContract ConvertWithoutImage(this User user)
        {
            var result = ConvertWithoutDeviceAddressOrImage(user);

            return ConvertDevicesAddressesAndSharedDeviceTypesAndMessagingGroups(user, result);
        }

        /// <summary>
        /// Splits the user's group memberships by SendKind. Groups of kind Settings go to
        /// SettingsGroups and all other kinds go to MessagingGroups. Each membership becomes one
        /// entry with Id, Name and the SendKind cast by numeric value. Each membership's
        /// MessagingGroup must be loaded, or the lambdas throw NullReferenceException.
        /// </summary>
        private static UserDataContract ConvertDevicesAddressesAndSharedDeviceTypesAndMessagingGroups(User user,UserDataContract result)
        {
            result = ConvertDevicesAddressesAndSharedDeviceTypes(user, result);

            result.MessagingGroups = user.MessagingGroupUsers.Where(item => item.MessagingGroup.SendKind != MessagingGroupSendKind.Settings).Select(item => new MessagingGroupDataContract
            {
                Id = item.MessagingGroup.Id,
                Name = item.MessagingGroup.Name,
                SendKind = (MessagingGroupSendKindDataContract)item.MessagingGroup.SendKind
            }).ToList();

            result.SettingsGroups = user.MessagingGroupUsers.Where(item => item.MessagingGroup.SendKind == MessagingGroupSendKind.Settings).Select(item => new MessagingGroupDataContract
            {
                Id = item.MessagingGroup.Id,
                Name = item.MessagingGroup.Name,
                SendKind = (MessagingGroupSendKindDataContract)item.MessagingGroup.SendKind
            }).ToList();

            return result;
        }

        private static UserDataContract ConvertDevicesAddressesAndSharedDeviceTypes(User user,UserDataContract result)
        {
            // Addresses are converted without images. SingleOrDefault gives null when no address
            // is flagged as the main one and throws InvalidOperationException when more than one
            // is flagged. ConvertSmall uses FirstOrDefault instead and accepts several.
            result.DeviceAddresses = user.DeviceAddresses.Select(address => DeviceAddressConverter.ConvertWithoutImages(address)).ToList();
            result.MainDeviceAddress = result.DeviceAddresses.SingleOrDefault(item => item.IsUserMainDeviceAddress);
            result.SharedDeviceAddresses = user.SharedDeviceAddresses.Select(address => DeviceAddressConverter.ConvertWithoutImages(address)).ToList();
            result.SharedDeviceTypeWithCategories = user.SharedDeviceTypeWithCategories.NullAsEmpty().Select(item => DeviceTypeWithCategoryConverter.ConvertWithoutImage(item)).ToList();

            return result;
        }

        /// <summary>
        /// Includes organizations, device addresses and shared device types, but not the image or
        /// the groups. Url is still set by the base conversion.
        /// </summary>
        public static UserDataContract ConvertWithoutImageGroupsOrOrganizations(this User user)
        {
            var result = ConvertWithoutDeviceAddressOrImage(user);
            return ConvertDevicesAddressesAndSharedDeviceTypes(user, result);
        }

        /// <summary>
        /// Runs the full Convert, then replaces any image larger than 51200 bytes with a 100x100
        /// PNG thumbnail. For example, an 80,000-byte photo becomes a small PNG, while a
        /// 51,200-byte one is kept unchanged. If decoding or encoding fails, the image is set to
        /// null instead of throwing. HasImage keeps the value computed from the model.
        /// </summary>
        public static UserDataContract ConvertWithThumbnail(this User user)
        {
            var result = user.Convert();

            if (result.Image != null && result.Image.Length > 51200)
            {
                try
                {
                    // Create a stream from the image
                    using (var stream = new MemoryStream(result.Image))
                    {
                        // Create a thumbnail of the image
                        var image = Image.FromStream(stream);
                        // The thumbnail is forced to exactly 100 by 100 whatever the source
                        // proportions. The callback returning false and IntPtr.Zero fill required
                        // parameters of GetThumbnailImage.
                        var thumb = image.GetThumbnailImage(100, 100, () => false, IntPtr.Zero);

                        // Use thumbnail instead of the provided picture
                        using (var memoryStream = new MemoryStream())
                        {
                            // The output is always PNG, whatever the source format was.
                            thumb.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                            result.Image = memoryStream.ToArray();
                        }
                    }
                }
                catch (Exception)
                {
                    result.Image = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Only the scalar fields plus device addresses and shared device types; there are no
        /// organizations, image or groups.
        /// </summary>
        public static UserDataContract ConvertWithoutImagesGroupsAndOrganizations(this User user)
        {
            var result = ConvertWithoutDeviceAddressGroupsOrganizationsOrImage(user);
            return ConvertDevicesAddressesAndSharedDeviceTypes(user, result);
        }

        /// <summary>
        /// Returns the same as ConvertWithoutDeviceAddress: the scalar fields, organizations, Image
        /// and Url, with no device or group collections.
        /// </summary>
        public static UserDataContract ConvertWithoutGroupsAndDevices(this User user)
        {
            return ConvertWithoutDeviceAddress(user);
        }

        public static UserDataContract ConvertWithoutDeviceAddress(this User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var result = ConvertWithoutDeviceAddressOrImage(user);

            // Image is added on top of the base result; Url was already set there and is written
            // again with the same value.
            result.Image = user.Image;
            result.Url = user.Url;

            return result;
        }

        public static UserDataContract ConvertWithoutDeviceAddressOrImage(this User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var result = ConvertWithoutDeviceAddressGroupsOrganizationsOrImage(user);

            // The organizations are first projected to Id and Name and materialized, then ordered
            // by name with NaturalSortComparer. Organizations and OrganizationsByName come from
            // the same ordered list, so the entry at index i in one matches index i in the other.
            var organizations = user.Organizations.Select(item => new { item.Id, item.Name }).ToList().OrderBy(item => item.Name, new NaturalSortComparer()).ToList();
            result.Organizations = organizations.Select(item => item.Id).ToList();
            result.OrganizationsByName = organizations.Select(item => item.Name).ToList();

            return result;
        }

        public static UserDataContract ConvertWithoutDeviceAddressGroupsOrganizationsOrImage(this User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            // Fills the scalar fields only. HasPassword is true when either password hash is
            // non-empty, and HasImage is true when either Image or Url is set. With no
            // availability record, AvailabilityInfo is -1 and its time is null. Site and
            // CompetenceTitle are converted only when present. Organizations, Image and the device
            // and group collections stay at their contract defaults.
            var result = new UserDataContract
            {
                Id = user.Id,
                Timestamp = user.Timestamp,
                UusId = user.UusId,
                Site = user.Site == null ? null : SiteConverter.Convert(user.Site),
                FirstName = user.Firstname,
                LastName = user.Lastname,
                Initials = user.Initials,
                CallId = user.CallId,
                UserName = user.Username,
                Title = user.Title,
                SidAd = user.Sid,
                IsHidden = user.IsHidden,
                MiddleName = user.MiddleName,
                HasPassword = !string.IsNullOrEmpty(user.PasswordHash) || !string.IsNullOrEmpty(user.PasswordHash2),
                Pin = user.Pin,
                EmployeeId = user.EmployeeId,
                CompetenceTitle = user.CompetenceTitle == null ? null : CompetenceTitleConverter.ConvertLite(user.CompetenceTitle, true),
                PinHash = user.PinHash,
                Url = user.Url,
                PasswordHash = user.PasswordHash,
                PasswordHash2 = user.PasswordHash2,
                PasswordSalt = user.PasswordSalt,
                ExistsOnModule = user.ExistsOnModule,
                HasImage = user.Image != null || user.Url != null,
                EmailAddress = user.EmailAddress,
                SipId = user.SipId,
                SipPassword = user.SipPassword,
                AvailabilityInfo = user.AvailabilityInfo?.AvailabilityInfo ?? -1,
                AvailabilityInfoTime = user.AvailabilityInfo?.Time,
                HasCollaborationClaim = user.HasCollaborationClaim,
                NumericalUserId = user.NumericalUserId
            };

            return result;
        }

        /// <summary>
        /// Identity projection with names, initials, CallId, UserName and UusId only.
        /// </summary>
        public static UserDataContract ConvertIdNameAndCallIdOnly(this User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            return new UserDataContract
            {
                Id = user.Id,
                FirstName = user.Firstname,
                LastName = user.Lastname,
                Initials = user.Initials,
                CallId = user.CallId,
                UserName = user.Username,
                UusId = user.UusId
            };
        }

        /// <summary>
        /// Adds Image, Url and HasImage to the identity fields, but unlike
        /// ConvertIdNameAndCallIdOnly it leaves UusId unset.
        /// </summary>
        public static UserDataContract ConvertIdNameCallIdAndImageOnly(this User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            return new UserDataContract
            {
                Id = user.Id,
                FirstName = user.Firstname,
                LastName = user.Lastname,
                Initials = user.Initials,
                CallId = user.CallId,
                UserName = user.Username,
                Image = user.Image,
                Url = user.Url,
                HasImage = user.Image != null || user.Url != null
            };
        }

        /// <summary>
        /// Builds the scalar fields, then links everything else by Id only. Organizations come in
        /// the model's order without sorting. Device addresses carry only Id and the main-address
        /// flag, and groups carry only their Id.
        /// </summary>
        public static UserDataContract ConvertSmall(this User user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var result = ConvertWithoutDeviceAddressGroupsOrganizationsOrImage(user);

            result.Organizations = user.Organizations.Select(item => item.Id).ToList();

            result.DeviceAddresses = user.DeviceAddresses.Select(item => new DeviceAddressDataContract
            {
                Id = item.Id,
                IsUserMainDeviceAddress = item.IsUserMainDeviceAddress,
            }).ToList();
            result.SharedDeviceAddresses = user.SharedDeviceAddresses.Select(item => new DeviceAddressDataContract
            {
                Id = item.Id,
                IsUserMainDeviceAddress = item.IsUserMainDeviceAddress,
            }).ToList();
            // FirstOrDefault picks the first flagged address, so several flagged addresses do not
            // throw here.
            result.MainDeviceAddress = result.DeviceAddresses.FirstOrDefault(d => d.IsUserMainDeviceAddress);

            // shared device types with category
            result.SharedDeviceTypeWithCategories = user.SharedDeviceTypeWithCategories.NullAsEmpty().Select(item => new DeviceTypeWithCategoryDataContract
            {
                Id = item.Id,
            }).ToList();

            result.MessagingGroups = user.MessagingGroupUsers.Where(item => item.MessagingGroup.SendKind != MessagingGroupSendKind.Settings).Select(item => new MessagingGroupDataContract
            {
                Id = item.MessagingGroup.Id
            });
            result.SettingsGroups = user.MessagingGroupUsers.Where(item => item.MessagingGroup.SendKind == MessagingGroupSendKind.Settings).Select(item => new MessagingGroupDataContract
            {
                Id = item.MessagingGroup.Id
            });

            return result;
        }

        #endregion
    }
}
