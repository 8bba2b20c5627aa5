/*
 * Translates the alert template view model into the facade's AlertTemplateModel by registering an
 * AutoMapper map. The partial class supplies the mapping through CreateMappings, and the mapped
 * model then carries plain enums, flags and recipient id lists instead of view-model wrappers.
 */
using System.ComponentModel;
using System.Linq;
using Ascom.Unite.Presentation.Contracts;
using Ascom.Unite.Presentation.Facades.DataContracts;
using Ascom.Unite.Properties;
using Ascom.Unite.Services.Commands.DataContracts;
using AutoMapper;
using Prism;
using Prism.Mvvm;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using AlertTemplateModel = Ascom.Unite.Presentation.Facades.DataContracts.AlertTemplateModel;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public partial class AlertTemplateViewModel : BindableBase
        , IMapTo<AlertTemplateViewModel>
        , IHaveCustomMappings
        , INotifyDataErrorInfo
    {
        #region IMapperConfigurationExpression

        /// <summary>
        /// Adds one view-model-to-model map to the supplied configuration; it has no effect until
        /// AutoMapper builds that configuration.
        /// </summary>
        public void CreateMappings(IMapperConfigurationExpression configuration)
        {
            var teams = AccessibleTeams.Select(t => t.Id);

            // Each wrapped selection maps to null when unset, otherwise to its enum or yes flag.
            // Recipients are split by exact runtime type, so subclasses are excluded. Group hits
            // count only when their SendKind is TeamMembers, so a group hit with another SendKind
            // appears in neither TeamIds nor UserIds.
            configuration.CreateMap<AlertTemplateViewModel, AlertTemplateModel>()
                .ForMember(dest => dest.ShowSender, opt => opt.MapFrom(src => src.ShowSender == null ? (bool?)null : src.ShowSender.IsYes))
                .ForMember(dest => dest.SoundIndication, opt => opt.MapFrom(src => src.SoundIndication == null ? (AlertIndicationEnum?)null : src.SoundIndication.AlertIndicationEnum))
                .ForMember(dest => dest.MultiDeviceMode, opt => opt.MapFrom(src => src.MultiDeviceMode == null ? (MultiDeviceMode?)null : src.MultiDeviceMode.MultiDeviceMode))
                .ForMember(dest => dest.Priority, opt => opt.MapFrom(src => src.Priority == null ? (AlertPriorityEnum?)null : src.Priority.PriorityEnum))
                .ForMember(dest => dest.MessageResponseOption, opt => opt.MapFrom(src => src.MessageResponseOption == null ? (AlertResponseOptionEnum?)null : src.MessageResponseOption.ResponseOptionEnum))
                .ForMember(dest => dest.TeamIds, opt => opt.MapFrom(src => src.Recipients.Where(r => (r.GetType() == typeof(RecipientSearchHitGroupViewModel) && (r as RecipientSearchHitGroupViewModel).SendKind == Services.Commands.DataContracts.AlertReceipientType.TeamMembers)).Select(r => r.Id as int?)))
                .ForMember(dest => dest.UserIds, opt => opt.MapFrom(src => src.Recipients.Where(r => r.GetType() == typeof(RecipientSearchHitUserViewModel)).Select(r => r.Id)));
        }

        #endregion
    }
}
