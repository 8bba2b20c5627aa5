/*
 * Turns a StopFilterModel into a StopFilterViewModel and registers the AutoMapper maps this needs.
 * The static constructor runs before Convert and adds the base node map, the stop filter map and
 * the filter entry map to the global static Mapper. Convert then maps onto a view model built with
 * the event aggregator and rule facade, refreshes its count and sets a localized description.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Rules
{
	using System;
	using System.Reflection;
	using System.Resources;

	using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
	using Ascom.Unite.Presentation.Facades;
	using Ascom.Unite.Presentation.Facades.Extensions;
	using Ascom.Unite.Presentation.Facades.Models.Rules;

	using AutoMapper;

	using Prism.Events;

	/// <summary>
	/// Provide extensions for converting between <see cref="StopFilterModel"/> and <see cref="StopFilterViewModel"/>
	/// </summary>
	public static class StopFilterConverter
	{
		#region Static fields

		/// <summary>
		/// Reads strings from the executing assembly's LocalizationResource resources. Only the
		/// description lookup in Convert uses it.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager(
			"Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource",
			Assembly.GetExecutingAssembly());

		#endregion

		#region Constructors

		static StopFilterConverter()
		{
			Mapper.CreateMap<RouteNodeModel, RouteNodeViewModel>()
				.ForMember(m => m.CanEdit, d => d.Ignore())
				.ForMember(m => m.EditCommand, d => d.Ignore())
				.ForMember(m => m.SaveCommand, d => d.Ignore())
				.ForMember(m => m.CancelCommand, d => d.Ignore());
			// IncludeBase applies the base node map's configuration to this map too. ReverseMap
			// also registers the mapping from StopFilterViewModel back to StopFilterModel.
			Mapper.CreateMap<StopFilterModel, StopFilterViewModel>()
				.IncludeBase<RouteNodeModel, RouteNodeViewModel>()
				.ForMember(m => m.CanEdit, d => d.Ignore())
				.ForMember(m => m.EditCommand, d => d.Ignore())
				.ForMember(m => m.SaveCommand, d => d.Ignore())
				.ForMember(m => m.CancelCommand, d => d.Ignore())
				.ReverseMap();
			Mapper.CreateMap<FilterEntryModel, FilterEntryViewModel>().ReverseMap();
		}

		#endregion

		#region methods

		/// <summary>
		/// Converts model to view model
		/// </summary>
		/// <param name="model">instanse of <see cref="StopFilterModel"/></param>
		/// <param name="eventAggregator">instanse of <see cref="IEventAggregator"/></param>
		/// <param name="ruleManagementFacade">instanse of <see cref="IRuleManagementFacade"/></param>
		/// <returns>instance of <see cref="RouteNodeViewModel"/></returns>
		public static RouteNodeViewModel Convert(this StopFilterModel model, IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
		{
			var viewModel = Mapper.Map(model, new StopFilterViewModel(eventAggregator, ruleManagementFacade));
			// Runs after mapping, so it works on the values just copied from the model.
			viewModel.UpdateCount();
			// Set after mapping, so it replaces whatever Description the mapping copied.
			viewModel.Description = ResourceManager.GetStringSafe("StopFilter.Description");
			return viewModel;
		}

		#endregion
	}
}
