/*
 * Creates a new EhrCategory from a template, storing the template's Id as TemplateId and copying
 * its description; a null template throws ArgumentNullException.
 */
using System;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrCategoryTemplateConverter
    {
        public static EhrCategory Convert(this EhrCategoryTemplate ehrCategoryTemplate)
        {
            if (ehrCategoryTemplate == null)
            {
                throw new ArgumentNullException("ehrCategoryTemplate");
            }

            return new EhrCategory
            {
                TemplateId = ehrCategoryTemplate.Id,
                Description = ehrCategoryTemplate.Description
            };
        }
    }
}
