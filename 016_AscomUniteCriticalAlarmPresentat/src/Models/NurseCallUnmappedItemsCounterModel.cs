/*
 * Carries a name, an unmapped-items text, a MapKind and three counts as plain auto-properties.
 * Nothing here checks that the mapped and unmapped counts add up to the total.
 */
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class NurseCallUnmappedItemsCounterModel
    {
        public string Name { get; set; }

        public string UnmappedItems { get; set; }

        public MapKind MapKind { get; set; }

        public int CountOfAllItems { get; set; }

        public int CountOfUnmappedItems { get; set; }

        public int CountOfMappedItems { get; set; }
    }
}
