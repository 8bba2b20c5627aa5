namespace Ascom.Unite.EventView.Presentation.Module.Converters
{
    using System.Linq;
    using Ascom.Unite.EventView.Presentation.Module.Models;
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// Converts between the organizations of the server and those of the organization tree.
    /// </summary>
    public static class OrganizationConverter
    {
        public static OrganizationModel Convert(OrganizationUiModel model)
        {
            return new OrganizationModel { Id = model.Id, Name = model.Name, ParentId = model.ParentId, Kind = model.Kind, Site = model.Site, Timestamp = model.Timestamp };
        }

        /// <summary>
        /// Converts the organization and its children; those whose id is in expandedMemory start expanded.
        /// </summary>
        public static OrganizationUiModel Convert(OrganizationModel model, int[] expandedMemory)
        {
            return new OrganizationUiModel
            {
                Id = model.Id,
                Name = model.Name,
                ParentId = model.ParentId,
                Kind = model.Kind,
                Site = model.Site,
                Timestamp = model.Timestamp,
                IsExpanded = expandedMemory.Contains(model.Id),
                Organizations = model.Organizations.Select(child => (OrganizationModel)Convert(child, expandedMemory)).ToList(),
            };
        }
    }
}
