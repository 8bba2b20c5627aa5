/*
 * Converts a number plan entity to a data contract holding its id, timestamp and converted sites.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Linq;
using System.Text;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class NumberPlanConverter
    {
        /// <summary>
        /// Sites must be non-null, since Select is called on it directly; each site goes through
        /// SiteConverter.Convert.
        /// </summary>
        public static NumberPlanDataContract Convert(this NumberPlan item)
        {
            var numberPlan = new NumberPlanDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Sites = item.Sites.Select(site => SiteConverter.Convert(site)).ToList(),
            };

            return numberPlan;
        }

        public static void Populate(this NumberPlan target, NumberPlanDataContract source)
        {
        }
    }
}
