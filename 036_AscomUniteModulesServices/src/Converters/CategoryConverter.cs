using System;

namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// The category converter.
    /// </summary>
    public static class CategoryConverter
    {
        /// <summary>
        /// Converts the specified category to the service category data contract.
        /// </summary>
        /// <param name="category">The module category.</param>
        /// <returns>The service category data contract.</returns>
        /// <exception cref="ArgumentNullException">category</exception>
        public static Unite.Services.DataContracts.CategoryDataContract Convert(this DataContracts.CategoryDataContract category)
        {
            // Null is rejected up front so a failed conversion is reported against the argument
            // rather than showing up later as a null reference.
            if (category == null)
            {
                throw new ArgumentNullException(nameof(category));
            }

            // The module's own category id is kept as ModuleCategoryId so the service record can
            // be matched back to the module category.
            return new Unite.Services.DataContracts.CategoryDataContract
            {
                ModuleCategoryId = category.Id,
                Ip = category.Ip,
                Name = category.Name,
                Service = category.Service,
                ServiceExtension = category.ServiceExtension,
                Broadcast = category.Broadcast,
                Multicast = category.Multicast
            };
        }

        /// <summary>
        /// Converts the specified service category data contract to module category.
        /// </summary>
        /// <param name="category">The service category data contract.</param>
        /// <returns>The module category.</returns>
        /// <exception cref="ArgumentNullException">category</exception>
        public static DataContracts.CategoryDataContract Convert(this Unite.Services.DataContracts.CategoryDataContract category)
        {
            if (category == null)
            {
                throw new ArgumentNullException(nameof(category));
            }

            // Reverse mapping of the same fields, so a round trip keeps every value.
            return new DataContracts.CategoryDataContract
            {
                Id = category.ModuleCategoryId,
                Ip = category.Ip,
                Name = category.Name,
                Service = category.Service,
                ServiceExtension = category.ServiceExtension,
                Broadcast = category.Broadcast,
                Multicast = category.Multicast
            };
        }

        /// <summary>
        /// Populates the target service category data contract with the source module category.
        /// </summary>
        /// <param name="target">The target service category data contract.</param>
        /// <param name="source">The source module category.</param>
        public static void Populate(this Unite.Services.DataContracts.CategoryDataContract target, DataContracts.CategoryDataContract source)
        {
            // All module category fields are copied onto the target, and a null source or
            // target throws a NullReferenceException.
            target.ModuleCategoryId = source.Id;
            target.Ip = source.Ip;
            target.Name = source.Name;
            target.Service = source.Service;
            target.ServiceExtension = source.ServiceExtension;
            target.Broadcast = source.Broadcast;
            target.Multicast = source.Multicast;
        }
    }
}
