/*
 * Maps an EhrCategory with its elements to a contract, copies only the description back, and
 * rejects null input.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrCategoryConverter
    {
        public static EhrCategoryDataContract Convert(this EhrCategory ehrCategory)
        {
            if (ehrCategory == null)
            {
                throw new ArgumentNullException("ehrCategory");
            }

            return new EhrCategoryDataContract
            {
                Description = ehrCategory.Description,
                Id = ehrCategory.Id,
                EhrElements = ehrCategory.Elements == null ? null : ehrCategory.Elements.Select(element => element.Convert()),
            };
        }

        public static void Populate(this EhrCategory target, EhrCategoryDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            target.Description = source.Description;
        }
    }
}
