/*
 * Holds three fixed troubleshooting template names and the AutoMapper setup that turns the alert
 * template form into the command sent on save. CreateMappings creates one map expression and lets
 * the shared AutoMapToCommand helper fill it. It then overrides the members whose view-model side
 * is a selector object or a recipient list, and finally adds the reverse map on the same
 * expression.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using AutoMapper;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
    using global::AlertTemplate;

    public partial class AlertTemplateViewModel : BindableBase, IMapTo<AlertTemplateViewModel>, IHaveCustomMappings, INotifyDataErrorInfo
    {
        /// <summary>
        /// These are static readonly fields rather than constants, so their values are read at run
        /// time and not copied into other assemblies that use them.
        /// </summary>
        public static readonly string TROUBLE_SHOOTING_CONFIDENTIAL_TEMPLATE_NAME = "Troubleshooting - Confidential";
        public static readonly string TROUBLE_SHOOTING_RESTRICTED_TEMPLATE_NAME = "Troubleshooting - Restricted";
        public static readonly string TROUBLE_SHOOTING_ENTERPRISE_TEMPLATE_NAME = "Troubleshooting - Restricted (Enterprise)";

        #region AutoMapper stuff

        /// <summary>
        /// Registers the map from this view model to the command sent when the template is saved,
        /// plus the reverse map.
        /// </summary>
        public void CreateMappings(Profile profile)
        {
            // Recipients are split by exact runtime type, so subclasses of the two hit types are
            // left out of both lists. Groups whose SendKind is ResponseTeam are also left out of
            // RecipientGroupIds. Example: two user hits, one ordinary group hit and one
            // response-team group hit give two user ids and one group id. A Color whose HasColor
            // is false maps to null, just as a missing Color does.
            var mappingExpression = profile.CreateMap<AlertTemplateViewModel, AlertTemplateCommand>();

            // The explicit ForMember settings below come after this helper call, so they are the
            // last configuration applied to those members.
            this.AutoMapToCommand(mappingExpression, profile);

            // Each unset selector object (Category, Color, Priority and so on) maps to null in the
            // command rather than to a default enum value. A Category of Unspecified is also sent
            // as null.
            mappingExpression
                .ForMember(cmd => cmd.AlertCategoryEnum,
                    opt => opt.MapFrom(src =>
                        ((src.Category != null)
                         && (src.Category.CategoryEnum != Services.Commands.DataContracts.AlertCategoryEnum.Unspecified))
                            ? (Services.Commands.DataContracts.AlertCategoryEnum?)src.Category.CategoryEnum
                            : null))
                .ForMember(cmd => cmd.MultiDeviceMode,
                    opt => opt.MapFrom(src =>
                        src.MultiDeviceMode != null ? (Services.Commands.DataContracts.MultiDeviceMode?)src.MultiDeviceMode.MultiDeviceMode : null))
                .ForMember(cmd => cmd.RecipientUserIds,
                    opt => opt.MapFrom(src =>
                        src.Recipients.Where(r => r.GetType() == typeof(RecipientSearchHitUserViewModel))
                            .Select(r => r.Id)))
                .ForMember(cmd => cmd.RecipientGroupIds,
                    opt => opt.MapFrom(src =>
                        src.Recipients.Where(r => r.GetType() == typeof(RecipientSearchHitGroupViewModel) 
                                                  && (r as RecipientSearchHitGroupViewModel).SendKind != Facades.Models.MessagingGroupSendKindModel.ResponseTeam)
                            .Select(r => r.Id as int?)))
                .ForMember(cmd => cmd.Priority,
                    opt => opt.MapFrom(src => src.Priority == null
                        ? (Services.Commands.DataContracts.AlertPriorityEnum?)null
                        : src.Priority.PriorityEnum))
                .ForMember(cmd => cmd.AlertColorEnum,
                    opt => opt.MapFrom(src => src.Color == null || !src.Color.HasColor ? (Services.Commands.DataContracts.AlertColorEnum?)null : src.Color.AlertColor.Convert()))
                .ForMember(cmd => cmd.SoundIndication,
                    opt => opt.MapFrom(src => src.SoundIndication == null
                        ? (Services.Commands.DataContracts.AlertIndicationEnum?)null
                        : src.SoundIndication.AlertIndicationEnum))
                .ForMember(cmd => cmd.ResponseOptionEnum,
                    opt => opt.MapFrom(src => src.MessageResponseOption == null
                        ? (Services.Commands.DataContracts.AlertResponseOptionEnum?)null
                        : src.MessageResponseOption.ResponseOptionEnum))
                .ForMember(cmd => cmd.ShowSender,
                    opt => opt.MapFrom(src => src.ShowSender == null
                        ? (bool?)null
                        : src.ShowSender.IsYes))
                .ReverseMap();
        }

        #endregion AutoMapper stuff
    }
}
