/*
 * Builds the organization tree for the screen by mapping each node and recursing into its
 * sub-organizations, setting each child's Parent to its screen parent. The forward map skips
 * Organizations and Parent, so only the recursion fills them, and Project leaves an existing
 * target's tree structure untouched.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using AutoMapper;

    /// <summary>
    /// Converts organizations, with their sub-organizations, to the selectable tree model and back.
    /// </summary>
    public static class OrganizationGuiConverter
    {
        static OrganizationGuiConverter()
        {
            Mapper.CreateMap<OrganizationModel, OrganizationGuiModel>().ForMember(d => d.Organizations, o => o.Ignore()).ForMember(d => d.Parent, o => o.Ignore());
            Mapper.CreateMap<OrganizationGuiModel, OrganizationModel>();
        }

        public static OrganizationGuiModel Convert(OrganizationModel model)
        {
            var result = Mapper.Map<OrganizationModel, OrganizationGuiModel>(model);
            // A null sub-organization list counts as empty. result.Organizations must already
            // exist, since children are added to it rather than assigned.
            foreach (var child in (model.Organizations ?? Enumerable.Empty<OrganizationModel>()).Select(Convert))
            {
                child.Parent = result;
                result.Organizations.Add(child);
            }

            return result;
        }

        public static OrganizationModel Convert(OrganizationGuiModel model)
        {
            return Mapper.Map<OrganizationGuiModel, OrganizationModel>(model);
        }

        public static void Project(OrganizationModel source, OrganizationGuiModel target)
        {
            // With a null source the target keeps its values; otherwise its mapped members are
            // overwritten in place.
            if (source != null)
            {
                Mapper.Map<OrganizationModel, OrganizationGuiModel>(source, target);
            }
        }
    }
}
