using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// This class has no static constructor, so it relies on the mapper having been initialised by
    /// another converter first.
    /// </summary>
    public static class EhrElementConverter
    {
        /// <summary>
        /// Converts the EhrElementDataContract to the EhrElementModel
        /// </summary>
        /// <param name="model">The data contract.</param>
        /// <returns>The converted model.</returns>
        public static EhrElementModel Convert(this EhrElementDataContract model)
        {
            // Maps into a fresh instance. Because of this, a null contract still yields an empty
            // model rather than null.
            return Mapper.Map<EhrElementDataContract, EhrElementModel>(model, new EhrElementModel());
        }

        /// <summary>
        /// Copies the source onto the existing target through the EhrElementModel self map, so the
        /// target keeps its identity.
        /// </summary>
        public static void Populate(this EhrElementModel target, EhrElementModel source)
        {
            Mapper.Map<EhrElementModel, EhrElementModel>(source, target);
        }
    }
}
