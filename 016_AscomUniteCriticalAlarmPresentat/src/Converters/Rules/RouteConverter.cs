/*
 * Builds a RouteViewModel from a RouteModel with AutoMapper. The static constructor registers its
 * maps on the global static Mapper once, before ConvertModel first runs. ConvertModel then copies
 * the model's matching properties onto a view model created with the event aggregator.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Rules
{
	using AutoMapper;

	using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
	using Ascom.Unite.Presentation.Facades.Models.Rules;

	using Prism.Events;

	/// <summary>
	/// Provide extensions for converting between model and viewmodel
	/// </summary>
	public static class RouteConverter
	{
		#region Constructors

		static RouteConverter()
		{
			Mapper.CreateMap<RouteModel, RouteViewModel>();
			// Node and filter view models carry editing state and commands that the models lack.
			// Ignoring them leaves those members as their constructors set them.
			Mapper.CreateMap<RouteNodeModel, RouteNodeViewModel>()
				.ForMember(m => m.CanEdit, d => d.Ignore())
				.ForMember(m => m.EditCommand, d => d.Ignore())
				.ForMember(m => m.SaveCommand, d => d.Ignore())
				.ForMember(m => m.CancelCommand, d => d.Ignore());
			Mapper.CreateMap<PassFilterModel, PassFilterViewModel>()
				.ForMember(m => m.CanEdit, d => d.Ignore())
				.ForMember(m => m.EditCommand, d => d.Ignore())
				.ForMember(m => m.SaveCommand, d => d.Ignore())
				.ForMember(m => m.CancelCommand, d => d.Ignore());
			Mapper.CreateMap<StopFilterModel, StopFilterViewModel>()
				.ForMember(m => m.CanEdit, d => d.Ignore())
				.ForMember(m => m.EditCommand, d => d.Ignore())
				.ForMember(m => m.SaveCommand, d => d.Ignore())
				.ForMember(m => m.CancelCommand, d => d.Ignore());
			Mapper.CreateMap<FilterEntryModel, FilterEntryViewModel>();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Converts model to view model
		/// </summary>
		/// <param name="model">instanse of <see cref="RouteModel"/></param>
		/// <param name="eventAggregator">instanse of <see cref="IEventAggregator"/></param>
		/// <returns>instance of <see cref="RouteViewModel"/></returns>
		public static RouteViewModel ConvertModel(this RouteModel model, IEventAggregator eventAggregator)
		{
			// Mapping onto a ready-made instance keeps what the constructor wires from the event
			// aggregator, while same-named model properties overwrite the rest.
			return Mapper.Map(model, new RouteViewModel(eventAggregator));
		}

		#endregion
	}
}
