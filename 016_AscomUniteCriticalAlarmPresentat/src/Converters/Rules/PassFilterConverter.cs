/*
 * Builds the view model for a pass-filter rule node from its model, with the same steps as the
 * group-filter converter. The static constructor registers the maps before Convert first runs.
 * Convert maps the model onto a newly constructed view model, updates its count and sets a
 * localized description.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Rules
{
    using System.Reflection;
    using System.Resources;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using AutoMapper;
    using Prism.Events;

    public static class PassFilterConverter
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager(@"Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        static PassFilterConverter()
        {
            Mapper.CreateMap<RouteNodeModel, RouteNodeViewModel>()
                .ForMember(m => m.CanEdit, d => d.Ignore())
                .ForMember(m => m.EditCommand, d => d.Ignore())
                .ForMember(m => m.SaveCommand, d => d.Ignore())
                .ForMember(m => m.CancelCommand, d => d.Ignore());

            // ReverseMap also registers the view-model-to-model map, which lets a view model be
            // mapped back to PassFilterModel. The ignored members stay as the view model set them.
            Mapper.CreateMap<PassFilterModel, PassFilterViewModel>()
                .IncludeBase<RouteNodeModel, RouteNodeViewModel>()
                .ForMember(m => m.CanEdit, d => d.Ignore())
                .ForMember(m => m.EditCommand, d => d.Ignore())
                .ForMember(m => m.SaveCommand, d => d.Ignore())
                .ForMember(m => m.CancelCommand, d => d.Ignore())
                .ReverseMap();

            Mapper.CreateMap<FilterEntryModel, FilterEntryViewModel>()
                .ReverseMap();
        }

        /// <summary>
        /// Returned as the base RouteNodeViewModel type, as the other rule converters do.
        /// </summary>
        public static RouteNodeViewModel Convert(this PassFilterModel model, IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
        {
            var viewModel = Mapper.Map(model, new PassFilterViewModel(eventAggregator, ruleManagementFacade));

            viewModel.UpdateCount();
            // Set after mapping, so the mapping does not replace it.
            viewModel.Description = ResourceManager.GetStringSafe("PassFilter.Description");

            return viewModel;
        }
    }
}
