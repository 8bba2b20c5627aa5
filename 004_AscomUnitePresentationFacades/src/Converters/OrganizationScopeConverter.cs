/*
 * Converts organization scopes between presentation model and service contract with AutoMapper,
 * and projects one scope model onto another, optionally wrapped in a protect callback that is
 * switched on for the copy and off afterwards.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;


namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class OrganizationScopeConverter
    {
        /// <summary>
        /// Initializes the <see cref="OrganizationScopeConverter"/> class.
        /// </summary>
        static OrganizationScopeConverter()
        {
            // Makes Initialize run before the first conversion or projection in this class.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static OrganizationScopeModel Convert(this OrganizationScopeDataContract dataContract)
        {
            // Each call returns a newly mapped model.
            return AutoMapper.Mapper.Map<OrganizationScopeModel>(dataContract);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static OrganizationScopeDataContract Convert(this OrganizationScopeModel model)
        {
            return AutoMapper.Mapper.Map<OrganizationScopeDataContract>(model);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="protect"></param>
        public static void Project(this OrganizationScopeModel source, OrganizationScopeModel target, Action<bool> protect)
        {
            // The finally block calls protect(false) even if the copy throws, so the callback is
            // switched off again whatever the copy does.
            protect(true);
            try
            {
                Project(source, target);
            }
            finally
            {
                protect(false);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void Project(this OrganizationScopeModel source, OrganizationScopeModel target)
        {
            // Maps into the existing target; this overload does not call protect.
            AutoMapper.Mapper.Map<OrganizationScopeModel, OrganizationScopeModel>(source, target);
        }
    }
}
