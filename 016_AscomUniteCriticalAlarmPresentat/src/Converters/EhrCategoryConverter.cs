/*
 * Builds an EhrCategoryViewModel from an EhrCategoryModel by copying the id and description and
 * mapping each element with AutoMapper, then gives every element view model the same event
 * aggregator.
 */
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;
    using Prism.Events;

    /// <summary>
    /// Turns an EHR category with its elements into the editable category of the EHR mapping screen.
    /// </summary>
    public static class EhrCategoryConverter
    {
        static EhrCategoryConverter()
        {
            // The static constructor runs once before the first Convert call, so the element map
            // is registered before Mapper.Map uses it.
            Mapper.CreateMap<EhrElementModel, EhrElementViewModel>();
        }

        public static EhrCategoryViewModel Convert(EhrCategoryModel model, IEventAggregator eventAggregator)
        {
            return new EhrCategoryViewModel(eventAggregator)
            {
                Id = model.Id,
                Description = model.Description,
                EhrElements = new ObservableCollection<EhrElementViewModel>(
                    (model.EhrElements ?? new ObservableCollection<EhrElementModel>()).Select(element =>
                    {
                        var result = Mapper.Map<EhrElementModel, EhrElementViewModel>(element);
                        // The aggregator is set after mapping because it is not part of the model;
                        // a null EhrElements list yields an empty collection.
                        result.EventAggregator = eventAggregator;
                        return result;
                    }))
            };
        }
    }
}
