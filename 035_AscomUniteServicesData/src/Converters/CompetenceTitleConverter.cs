/*
 * Maps a CompetenceTitle, including its site, to a contract, and copies the name, abbreviation and
 * level back.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class CompetenceTitleConverter
    {
        public static CompetenceTitleDataContract Convert(this CompetenceTitle item)
        {
            return new CompetenceTitleDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                Level = item.Level,
                Abbreviation = item.Abbreviation,
                Site = item.Site != null ? item.Site.Convert() : null
            };
        }

        /// <summary>
        /// Same mapping as Convert, plus IsInUse. This converter does not compute IsInUse and takes
        /// it as given from the caller; Convert leaves it at the contract's default.
        /// </summary>
        public static CompetenceTitleDataContract ConvertLite(this CompetenceTitle item, bool isInUse)
        {
            return new CompetenceTitleDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Name = item.Name,
                Level = item.Level,
                Abbreviation = item.Abbreviation,
                Site = item.Site != null ? item.Site.Convert() : null,
                IsInUse = isInUse
            };
        }

        /// <summary>
        /// Id, Timestamp and Site are not copied, so Populate cannot move a title to another site.
        /// </summary>
        public static void Populate(this CompetenceTitle target, CompetenceTitleDataContract source)
        {
            target.Name = source.Name;
            target.Abbreviation = source.Abbreviation;
            target.Level = source.Level;
        }
    }
}
