/*
 * Plain pair of totals as auto-properties without notification, both starting at zero.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class NurseCallMappedOrgsCounterModel
    {
        public int TotalNumberOfNurseCallOrgs { get; set; }

        public int TotalNumberOfMappedNurseCallOrgs { get; set; }
    }
}
