/*
 * Converts patient demographics between service contract and presentation model via AutoMapper,
 * and projects one demographics model onto another, either directly or between protect(true) and
 * protect(false) calls.
 */
using System;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;


namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class PatientDemographicsConverter
    {
        /// <summary>
        /// Initializes the <see cref="PatientDemographicsConverter"/> class.
        /// </summary>
        static PatientDemographicsConverter()
        {
            // Runs Initialize before the first use of this class's methods.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="protect"></param>
        public static void Project(this PatientDemographicsDataModel source, PatientDemographicsDataModel target, Action<bool> protect)
        {
            // protect(true) runs first, and the finally block calls protect(false) whether or not
            // the projection throws; the exception still reaches the caller.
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
        public static void Project(this PatientDemographicsDataModel source, PatientDemographicsDataModel target)
        {
            // Overwrites the mapped members of the existing target rather than producing a new
            // object.
            AutoMapper.Mapper.Map<PatientDemographicsDataModel, PatientDemographicsDataModel>(source, target);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static PatientDemographicsDataModel Convert(this PatientDemographicsDataContract dataContract)
        {
            // Creates a new model for each contract; the reverse Convert below creates a new
            // contract for each model.
            return AutoMapper.Mapper.Map<PatientDemographicsDataModel>(dataContract);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static PatientDemographicsDataContract Convert(this PatientDemographicsDataModel model)
        {
            return AutoMapper.Mapper.Map<PatientDemographicsDataContract>(model);
        }
    }
}
