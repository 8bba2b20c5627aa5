/*
 * Maps an ImagePresentationServer and its settings to a contract, and copies version, address,
 * version date and timestamp back.
 */
using System.Collections.Generic;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class ImagePresentationServerConverter
    {
        public static ImagePresentationServerDataContract Convert(this ImagePresentationServer item)
        {
            var imagePresentationServerDataContract = new ImagePresentationServerDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Version = item.Version,
                VersionDate = item.VersionDate,
                Address = item.Address,
                Settings = new List<SettingDataContract>()
            };

            // Settings always starts as an empty list, so a server without settings yields an
            // empty collection rather than null. Each setting is converted by SettingConverter,
            // including its group settings.
            if (item.Settings != null)
            {
                foreach (var setting in item.Settings)
                {
                    imagePresentationServerDataContract.Settings.Add(SettingConverter.Convert(setting));
                }
            }

            return imagePresentationServerDataContract;
        }

        /// <summary>
        /// Settings are not populated back here, and Timestamp is overwritten from the contract.
        /// </summary>
        public static void Populate(this ImagePresentationServer target, ImagePresentationServerDataContract source)
        {
            target.Version = source.Version;
            target.Address = source.Address;
            target.VersionDate = source.VersionDate;
            target.Timestamp = source.Timestamp;
        }
    }
}
