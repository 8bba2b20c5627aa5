/*
 * Converts a category entity to its data contract and copies the editable fields of a contract
 * back onto an entity, throwing ArgumentNullException for null arguments.
 */
using System;
using System.Data.Entity;

using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class CategoryConverter
    {
        public static CategoryDataContract Convert(this Category category)
        {
            if (category == null)
            {
                throw new ArgumentNullException(nameof(category));
            }

            // The entity's Extension is exposed as ServiceExtension, and Module is converted only
            // when present and is otherwise left null.
            return new CategoryDataContract
            {
                Id = category.Id,
                Timestamp = category.Timestamp,
                ModuleCategoryId = category.ModuleCategoryId,
                Ip = category.Ip,
                Name = category.Name,
                Service = category.Service,
                ServiceExtension = category.Extension,
                Module = category.Module != null ? ModuleConverter.Convert(category.Module) : null,
                Broadcast = category.Broadcast,
                Multicast = category.Multicast,
            };
        }

        /// <summary>
        /// Id, Timestamp, ModuleCategoryId and Module are not written, so this method cannot move a
        /// category to another module.
        /// </summary>
        public static void Populate(this Category target, CategoryDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            target.Ip = source.Ip;
            target.Name = source.Name;
            target.Service = source.Service;
            // ServiceExtension maps back to Extension, mirroring Convert.
            target.Extension = source.ServiceExtension;
            target.Broadcast = source.Broadcast;
            target.Multicast = source.Multicast;
        }
    }
}
