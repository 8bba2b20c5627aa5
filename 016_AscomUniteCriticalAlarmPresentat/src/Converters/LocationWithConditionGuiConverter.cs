/*
 * Converts a location with its trigger condition into a screen model and back. On screen, a
 * condition is the full list of an integration's event kinds, each flagged enabled or not. The
 * location map skips Condition, so LocationConditionGuiConverter builds it from the caller's event
 * kinds. Both condition maps skip EventKinds, which the Convert methods fill by hand.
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
    /// Converts a location with its trigger condition; the condition lists every event kind of the integration, enabled where the condition names it.
    /// </summary>
    public static class LocationWithConditionGuiConverter
    {
        static LocationWithConditionGuiConverter()
        {
            Mapper.CreateMap<LocationWithConditionModel, LocationWithConditionGuiModel>().ForMember(d => d.Condition, o => o.Ignore());
        }

        public static LocationWithConditionGuiModel Convert(LocationWithConditionModel model, IEnumerable<EventKindGuiModel> eventKinds)
        {
            var result = Mapper.Map<LocationWithConditionModel, LocationWithConditionGuiModel>(model);
            // The same event kinds list is passed through, so every location's condition lists the
            // same kinds in the same order.
            result.Condition = LocationConditionGuiConverter.Convert(model.Condition, eventKinds);
            return result;
        }
    }

    public static class LocationConditionGuiConverter
    {
        static LocationConditionGuiConverter()
        {
            Mapper.CreateMap<LocationConditionModel, LocationConditionGuiModel>().ForMember(d => d.EventKinds, o => o.Ignore());
            Mapper.CreateMap<LocationConditionGuiModel, LocationConditionModel>().ForMember(d => d.EventKinds, o => o.Ignore());
        }

        public static LocationConditionGuiModel Convert(LocationConditionModel model, IEnumerable<EventKindGuiModel> eventKinds)
        {
            // A location without a condition gets a null screen condition, not one with every kind
            // disabled.
            if (model == null)
            {
                return null;
            }

            var result = Mapper.Map<LocationConditionModel, LocationConditionGuiModel>(model);
            // One entry per supplied kind, in the supplied order, matched by Id: with kinds 1, 2
            // and 3 and a condition naming only 2, the list reads 1 off, 2 on, 3 off. A null
            // EventKinds on the condition leaves every entry off, and kinds the condition names
            // but eventKinds lacks are left out.
            result.EventKinds = eventKinds.Select(kind => new EnabledEventKindGuiModel { EventKind = kind, IsEnabled = model.EventKinds != null && model.EventKinds.Any(k => k.Id == kind.Id) }).ToList();
            return result;
        }

        public static LocationConditionModel Convert(LocationConditionGuiModel model)
        {
            var result = Mapper.Map<LocationConditionGuiModel, LocationConditionModel>(model);
            // Only enabled entries go back, so a kind that was left out when converting to the
            // screen is also missing after a round trip. model.EventKinds must not be null here.
            result.EventKinds = model.EventKinds.Where(k => k.IsEnabled).Select(k => k.EventKind).ToList();
            return result;
        }
    }
}
