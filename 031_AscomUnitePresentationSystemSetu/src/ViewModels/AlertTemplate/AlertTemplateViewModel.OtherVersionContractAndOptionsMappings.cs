/*
 * Registers AutoMapper maps between alert template contracts and this view model, from this view
 * model to alert options, and between recipient search hits and user or group contracts. Nullable
 * contract values are wrapped in choice view models, so bindable fields carry selections rather
 * than raw values.
 */
using System;
using System.ComponentModel;

using AutoMapper;

using Prism.Mvvm;

using Ascom.Unite.Presentation.Common.ViewModels.Messaging;
using Ascom.Unite.Presentation.Facades.Messages.Messaging;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Interfaces;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public partial class AlertTemplateViewModel : BindableBase, IMapTo<AlertTemplateViewModel>, IHaveCustomMappings, INotifyDataErrorInfo
    {
        public void CreateMappings(IMapperConfigurationExpression configuration)
        {
            // A missing contract color becomes the no-color sentinel choice rather than null, but
            // a missing priority, sender flag or indication leaves the field null. Sound and
            // vibration are both built from the single Indication value.
            configuration.CreateMap<AlertTemplateContract, AlertTemplateViewModel>()
                .ForMember(d => d.Color, opt => opt.MapFrom(src => src.Color.HasValue ? new AlertColorChoiceViewModel(src.Color.Convert()) : new AlertColorChoiceViewModel(AlertColorChoiceViewModel.NO_COLOR_FOR_WPF_COMBOBOX_PRESENTATION)))
                .ForMember(d => d.MultiDeviceMode, opt => opt.MapFrom(src => new MultiDeviceModeViewModel(src.MultiDeviceMode)))
                .ForMember(d => d.Priority, opt => opt.MapFrom(src => src.Priority.HasValue ? new PriorityViewModel(src.Priority.Value) : null))
                .ForMember(d => d.IncludeSenderInAlert, opt => opt.MapFrom(src => src.IncludeSenderInAlert.HasValue ? new YesNoViewModel(src.IncludeSenderInAlert.Value) : null))
                .ForMember(d => d.SoundIndication, opt => opt.MapFrom(src => src.Indication.HasValue ? new SoundIndicationViewModel(src.Indication.Value) : null))
                .ForMember(d => d.VibrationIndication, opt => opt.MapFrom(src => src.Indication.HasValue ? new VibrationIndicationViewModel(src.Indication.Value) : null))
                .ReverseMap();

            // Color is null when there is no choice or the choice has no color, such as the
            // sentinel. CollapseDirection is ignored, so the options keep whatever value they
            // already hold.
            configuration.CreateMap<AlertTemplateViewModel, AlertOptionsViewModel>()
                .ForMember(d => d.CollapseDirection, opt => opt.Ignore())
                .ForMember(d => d.Color, opt => opt.MapFrom(src => src.Color != null && src.Color.HasColor ? src.Color.ConvertBack() : null))
                .ReverseMap();
            
            // These four search-hit maps use AutoMapper's default matching of member names in both
            // directions.
            configuration.CreateMap<RecipientSearchHitUserViewModel, UserContract>();
            configuration.CreateMap<RecipientSearchHitGroupViewModel, MessagingGroupContract>();
            configuration.CreateMap<UserContract, RecipientSearchHitUserViewModel>();
            configuration.CreateMap<MessagingGroupContract, RecipientSearchHitGroupViewModel>();
        }
    }
}
