namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Rules
{
	using System;
	using System.Reflection;
	using System.Resources;

	using AutoMapper;
	using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
	using Ascom.Unite.Presentation.Facades;
	using Ascom.Unite.Presentation.Facades.Models.Rules;

	using Prism.Events;

	/// <summary>
	/// Provide extensions for converting between <see cref="RouteNodeModel"/> and <see cref="RouteNodeViewModel"/>
	/// </summary>
	public static class RouteNodeModelConverter
	{
		#region Static fields

		private static readonly ResourceManager ResourceManager = new ResourceManager(
		   "Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource",
		   Assembly.GetExecutingAssembly());

		#endregion

		#region Constructors

		/// <summary>
		/// Registers the node and entry maps on the shared static Mapper on first use, so Convert
		/// works whichever converter class is touched first.
		/// </summary>
		static RouteNodeModelConverter()
		{
			Mapper.CreateMap<RouteModel, RouteViewModel>();
			Mapper.CreateMap<RouteNodeModel, RouteNodeViewModel>()
				.ForMember(m => m.CanEdit, d => d.Ignore())
				.ForMember(m => m.EditCommand, d => d.Ignore())
				.ForMember(m => m.SaveCommand, d => d.Ignore())
				.ForMember(m => m.CancelCommand, d => d.Ignore());
			// ReverseMap also allows mapping edited filter entries back to models.
			Mapper.CreateMap<FilterEntryModel, FilterEntryViewModel>().ReverseMap();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Converts model to view model
		/// </summary>
		/// <param name="model">instanse of <see cref="RouteNodeModel"/></param>
		/// <param name="eventAggregator">instanse of <see cref="IEventAggregator"/></param>
		/// <param name="ruleManagementFacade">instanse of <see cref="IRuleManagementFacade"/></param>
		/// <returns>instance of <see cref="RouteNodeViewModel"/></returns>
		public static RouteNodeViewModel Convert(this RouteNodeModel model, IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
		{
			// derived node types are dispatched to their own Convert extension method
			if (model.GetType() != typeof(RouteNodeModel))
			{
				// Looks up a Convert extension in this assembly whose first parameter is the
				// runtime node type, such as the stop filter converter.
				var ext = model.GetType().GetExtensionMethod(Assembly.GetExecutingAssembly(), nameof(Convert), new[] { typeof(IEventAggregator), typeof(IRuleManagementFacade) });
				// The model is passed both as target and as first argument; for a static extension
				// method only the argument array is used, in the order model, aggregator, facade.
				return (RouteNodeViewModel)ext.Invoke(model, new object[] { model, eventAggregator, ruleManagementFacade });
			}

			// Only a plain node gets here. Its Description is cleared on the caller's model itself
			// before mapping, so the view model shows none.
			model.Description = string.Empty;
			return Mapper.Map(model, new RouteNodeViewModel(eventAggregator, ruleManagementFacade));
		}

		#endregion
	}
}
