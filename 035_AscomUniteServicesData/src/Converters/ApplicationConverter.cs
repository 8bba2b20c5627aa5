/*
 * Maps an Application model to its data contract and back, field by field, with the same nine
 * fields copied in both directions.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    public static class ApplicationConverter
    {
        /// <summary>
        /// Rejects a null model up front with ArgumentNullException rather than failing on the
        /// first member access; every field is copied as is, with no conversion.
        /// </summary>
        public static ApplicationDataContract Convert(this Application application)
        {
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }

            return new ApplicationDataContract
            {
                ApplicationIdentifier = application.ApplicationIdentifier,
                Version = application.Version,
                Description = application.Description,
                ModuleName = application.ModuleName,
                ModuleType = application.ModuleType,
                XapName = application.XapName,
                DataLinkPluginFolder = application.DataLinkPluginFolder,
                IsActive = application.IsActive,
                WarmUpRelativeUrlList = application.WarmUpRelativeUrlList
            };
        }

        /// <summary>
        /// Unlike Convert, neither argument is checked here, so a null target or source surfaces as
        /// NullReferenceException at the first assignment. Every field, including
        /// ApplicationIdentifier, is overwritten, even with nulls from the contract.
        /// </summary>
        public static void Populate(this Application target, ApplicationDataContract source)
        {
            target.ApplicationIdentifier = source.ApplicationIdentifier;
            target.Version = source.Version;
            target.Description = source.Description;
            target.XapName = source.XapName;
            target.ModuleName = source.ModuleName;
            target.ModuleType = source.ModuleType;
            target.DataLinkPluginFolder = source.DataLinkPluginFolder;
            target.IsActive = source.IsActive;
            target.WarmUpRelativeUrlList = source.WarmUpRelativeUrlList;
        }
    }
}
