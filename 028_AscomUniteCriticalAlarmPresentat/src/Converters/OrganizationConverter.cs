using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Converters
{
    /// <summary>
    /// Turns the screen's selected unit back into the facade model the services take.
    /// </summary>
    public static class OrganizationConverter
    {
        public static OrganizationModel Convert(OrganizationUiModel model)
        {
            return new OrganizationModel
            {
                Id = model.Id,
                Name = model.Name,
                Comment = model.Comment,
                ParentId = model.Parent?.Id ?? 0,
                ParentName = model.ParentName,
                Site = model.Site,
                Kind = model.Kind
            };
        }
    }
}
