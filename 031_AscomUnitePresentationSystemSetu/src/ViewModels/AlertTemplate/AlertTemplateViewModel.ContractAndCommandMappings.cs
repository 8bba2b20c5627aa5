/*
 * Registers AutoMapper maps for alert templates. One map converts the service's
 * AlertTemplateContract into AlertTemplateViewModel, and three maps convert the view model into
 * the add, update and delete commands. Going in, the contract's "Locked" flags and optional values
 * become "Predefined" booleans and display strings. Coming back, each "Locked" flag is rebuilt
 * from whether the matching view-model value is set, text counts are parsed to integers, and the
 * selected locations and organizations are read from the Locations tree. The delete map carries
 * only the Id. The maps are created on the static Mapper, so CreateMappings must run before any
 * Mapper.Map call between these types.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using AutoMapper;
    using Data.Model.SystemSetup;
    using Prism.Mvvm;
    using Services.Commands.Commands;
    using Services.Commands.DataContracts;
    using UtilityLibrary;
    using UtilityLibrary.AutoMapperHelpers;
    using static AlertKinds.CategoryExtension;
    public partial class AlertTemplateViewModel : BindableBase, IMapTo<AlertTemplateViewModel>, IHaveCustomMappings, INotifyDataErrorInfo
    {
        /// <summary>
        /// Builds the four maps one after another, each through Mapper.CreateMap. The local
        /// variables only hold the returned expressions while they are configured. Many members use
        /// named option delegates such as MapColorFromContract instead of inline lambdas, so their
        /// rules live in those methods. A member changed here on one side usually needs the
        /// matching change on the other side to survive a load-edit-save round trip.
        /// </summary>
        public void CreateMappings(IConfiguration configuration)
        {
            IMappingExpression<AlertTemplateContract, AlertTemplateViewModel> FromMappingExpression =
                Mapper.CreateMap<AlertTemplateContract, AlertTemplateViewModel>()
                .ForMember(dest => dest.Category, opt => opt.MapFrom(src => src.Category.HasValue ? src.Category.Value.Convert() : src.CategoryLocked ? AlertCategoryEnum.Missing.Convert() : null))
                .ForMember(dest => dest.CategoryPredefined, opt => opt.MapFrom(src => src.CategoryLocked))
                .ForMember(dest => dest.Color, MapColorFromContract)
                .ForMember(dest => dest.ColorPredefined, opt => opt.MapFrom(src => src.ColorLocked))
                .ForMember(dest => dest.DataErrors, opt => opt.Ignore())
                .ForMember(dest => dest.MultiDeviceMode, MapMultiDeviceModeFromContract)
                .ForMember(dest => dest.MultiDeviceModePredefined, opt => opt.MapFrom(src => src.MultiDeviceModeLocked))
                .ForMember(dest => dest.HasErrors, opt => opt.Ignore())
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.IncludeLocation, opt => opt.MapFrom(src => src.IncludeLocation))
                .ForMember(dest => dest.IndicationPredefined, opt => opt.MapFrom(src => src.Indication.HasValue))
                .ForMember(dest => dest.LocationFreeText, opt => opt.MapFrom(src => src.LocationFreeText))
                .ForMember(dest => dest.LocationLimitedToFreeText, opt => opt.MapFrom(src => !string.IsNullOrWhiteSpace(src.LocationFreeText)))
                .ForMember(dest => dest.LocationLimitedToSubSet, opt => opt.MapFrom(src => src.LocationWithOptionsList.Any() || src.OrganizationWithOptionsList.Any()))
                .ForMember(dest => dest.LocationLimitedToSubSetPrefixWithOrganization, opt => opt.MapFrom(src => src.LocationParentsToDisplayInAlert.Contains(LocationParentKindContract.Organization)))
                .ForMember(dest => dest.LocationLimitedToSubSetPrefixWithDutyArea, opt => opt.MapFrom(src => src.LocationParentsToDisplayInAlert.Contains(LocationParentKindContract.DutyArea)))
                .ForMember(dest => dest.LocationLimitedToSubSetPrefixWithBuilding, opt => opt.MapFrom(src => src.LocationParentsToDisplayInAlert.Contains(LocationParentKindContract.Building)))
                .ForMember(dest => dest.LocationLimitedToSubSetPrefixWithFloor, opt => opt.MapFrom(src => src.LocationParentsToDisplayInAlert.Contains(LocationParentKindContract.Floor)))
                .ForMember(dest => dest.LocationLimitedToSubSetPrefixWithCorridor, opt => opt.MapFrom(src => src.LocationParentsToDisplayInAlert.Contains(LocationParentKindContract.Corridor)))
                .ForMember(dest => dest.LocationLimitedToSubSetPrefixWithRoom, opt => opt.MapFrom(src => src.LocationParentsToDisplayInAlert.Contains(LocationParentKindContract.Room)))
                .ForMember(dest => dest.Locations, opt => opt.Ignore())
                .ForMember(dest => dest.LocationSelectedByOperator, opt => opt.MapFrom(src => src.IncludeLocation && !src.LocationWithOptionsList.Any() && !src.OrganizationWithOptionsList.Any() && string.IsNullOrEmpty(src.LocationFreeText)))
                .ForMember(dest => dest.LocationWithOptionsList, opt => opt.MapFrom(src => src.LocationWithOptionsList))
                .ForMember(dest => dest.Message, opt => opt.MapFrom(src => src.Body))
                .ForMember(dest => dest.MessagePredefined, opt => opt.MapFrom(src => src.BodyLocked))
                .ForMember(dest => dest.MessageResponseOption, opt => opt.MapFrom(src => RetrieveResponseOption(src.ResponseOption)))
                .ForMember(dest => dest.MessageResponseOptionPredefined, opt => opt.MapFrom(src => src.ResponseOption.HasValue))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.NumberOfIndications, opt => opt.MapFrom(src => src.Indication.HasValue ? (src.RepetitionsMaxNumber + 1).ToString() : string.Empty))
                .ForMember(dest => dest.OrganizationId, opt => opt.MapFrom(src => src.OrganizationId))
                .ForMember(dest => dest.OrganizationWithOptionsList, opt => opt.MapFrom(src => src.OrganizationWithOptionsList))
                .ForMember(dest => dest.Priority, MapPriorityFromContract)
                .ForMember(dest => dest.Recipients, MapRecipientsFromContract)
                .ForMember(dest => dest.RecipientsPredefined, opt => opt.MapFrom(src => src.GroupRecipientIds.Any() || src.UserRecipientIds.Any() || src.TeamRecipientId.HasValue))
                .ForMember(dest => dest.SecondsInbetweenIndications, opt => opt.MapFrom(src => src.Indication.HasValue ? src.RepetitionsIntervalTime.ToString() : string.Empty))
                .ForMember(dest => dest.ShowSender, MapShowSenderFromContract)
                .ForMember(dest => dest.ShowSenderPredefined, opt => opt.MapFrom(src => src.IncludeSenderInAlert.HasValue))
                .ForMember(dest => dest.Site, opt => opt.Ignore())
                .ForMember(dest => dest.SoundIndication, MapSoundIndicationFromContract)
                .ForMember(dest => dest.Subject, opt => opt.MapFrom(src => src.Subject))
                .ForMember(dest => dest.SubjectPredefined, opt => opt.MapFrom(src => src.SubjectLocked))
                .ForMember(dest => dest.TimeToLive, opt => opt.MapFrom(src => src.TimeToLiveLocked ? TimeToLiveExtensions.ToTimeToLive(TimeSpan.FromSeconds(src.TimeToLive)) : null as TimeToLiveViewModel))
                .ForMember(dest => dest.TimeToLivePredefined, opt => opt.MapFrom(src => src.TimeToLiveLocked))
                .ForMember(dest => dest.RecipientsHasBeenRemoved, opt => opt.Ignore())
                .ForMember(dest => dest.IsFastSending, opt => opt.Ignore())
                .AfterMap(FixNumberOfIndicationsAndSecondsInbetweenIndications)
                .AfterMap(CheckIfRecipientsHasBeenRemoved);

            // View model to AddAlertTemplateCommand, the reverse of the contract map. The
            // indication count text is parsed and reduced by one: "3" gives RepetitionsMaxNumber
            // 2, while blank or whitespace gives 0 with RepetitionsMaxNumberLocked false. The
            // interval is parsed as is, and blank gives 0 and unlocked. int.Parse throws on text
            // that is not a whole number, so these fields must hold digits or be blank by the time
            // this map runs. Most Locked flags are set from whether the view-model value is
            // non-null. RecipientsLocked also needs at least one recipient, and LocationLocked
            // follows LocationLimitedToFreeText. A null TimeToLive sends 900 seconds with
            // TimeToLiveLocked false. The Locations tree is read twice, once for selected
            // locations and once for selected organizations. The six prefix booleans are folded
            // back into LocationParentsToDisplayInAlert by RetrieveLocationPrefix. Ignored
            // members, such as Application, CreatedByUserId, OriginatorId, the option lists and
            // RetainTime, are not set by this map.
            IMappingExpression<AlertTemplateViewModel, AddAlertTemplateCommand> ToAddMappingExpression =
                Mapper.CreateMap<AlertTemplateViewModel, AddAlertTemplateCommand>()
                .ForMember(dest => dest.Application, opt => opt.Ignore())
                .ForMember(dest => dest.Body, opt => opt.MapFrom(src => src.Message))
                .ForMember(dest => dest.BodyLocked, opt => opt.MapFrom(src => src.MessagePredefined))
                .ForMember(dest => dest.Category, MapCategoryToAddCommand)
                .ForMember(dest => dest.CategoryList, opt => opt.Ignore())
                .ForMember(dest => dest.AllowEmptySubjectAndBody, opt => opt.Ignore())
                .ForMember(dest => dest.CategoryLocked, opt => opt.MapFrom(src => src.CategoryPredefined))
                .ForMember(dest => dest.Color, MapColorToAddCommand)
                .ForMember(dest => dest.ColorList, opt => opt.Ignore())
                .ForMember(dest => dest.ColorLocked, opt => opt.MapFrom(src => src.ColorPredefined))
                .ForMember(dest => dest.CreatedByUserId, opt => opt.Ignore())
                .ForMember(dest => dest.GroupRecipientIds, MapGroupRecipientIdsToAddCommand)
                .ForMember(dest => dest.TeamRecipientId, MapTeamRecipientIdToAddCommand)
                .ForMember(dest => dest.CallIds, opt => opt.Ignore())
                .ForMember(dest => dest.IncludeLocation, opt => opt.MapFrom(src => src.IncludeLocation))
                .ForMember(dest => dest.IncludeSenderInAlert, MapIncludeSenderInAlertToAddCommand)
                .ForMember(dest => dest.IncludeSenderInAlertLocked, opt => opt.MapFrom(src => src.ShowSender != null))
                .ForMember(dest => dest.RequiredNumberOfAvailableRecipients, opt => opt.MapFrom(src => src.RequiredNumberOfAvailableRecipients))
                .ForMember(dest => dest.Indication, MapIndicationToAddCommand)
                .ForMember(dest => dest.IndicationList, opt => opt.Ignore())
                .ForMember(dest => dest.IndicationLocked, opt => opt.MapFrom(src => src.SoundIndication != null))
                .ForMember(dest => dest.LocationFreeText, opt => opt.MapFrom(src => src.LocationFreeText))
                .ForMember(dest => dest.LocationId, opt => opt.Ignore())
                .ForMember(dest => dest.LocationLocked, opt => opt.MapFrom(src => src.LocationLimitedToFreeText))
                .ForMember(dest => dest.LocationParentsToDisplayInAlert, opt => opt.MapFrom(src => RetrieveLocationPrefix(src.LocationLimitedToSubSetPrefixWithOrganization, src.LocationLimitedToSubSetPrefixWithDutyArea, src.LocationLimitedToSubSetPrefixWithBuilding, src.LocationLimitedToSubSetPrefixWithFloor, src.LocationLimitedToSubSetPrefixWithCorridor, src.LocationLimitedToSubSetPrefixWithRoom)))
                .ForMember(dest => dest.LocationWithOptionsList, opt => opt.MapFrom(src => GetSelectedLocationsFromTree(src.Locations)))
                .ForMember(dest => dest.MultiDeviceMode, MapMultiDeviceModeToAddCommand)
                .ForMember(dest => dest.MultiDeviceModeLocked, opt => opt.MapFrom(src => src.MultiDeviceModePredefined))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.OrganizationId, opt => opt.MapFrom(src => src.OrganizationId))
                .ForMember(dest => dest.OrganizationWithOptionsList, opt => opt.MapFrom(src => GetSelectedOrganizationsFromTree(src.Locations)))
                .ForMember(dest => dest.OriginatorId, opt => opt.Ignore())
                .ForMember(dest => dest.Priority, MapPriorityToAddCommand)
                .ForMember(dest => dest.PriorityList, opt => opt.Ignore())
                .ForMember(dest => dest.PriorityLocked, opt => opt.MapFrom(src => src.Priority != null))
                .ForMember(dest => dest.RecipientsLocked, opt => opt.MapFrom(src => src.Recipients != null && src.Recipients.Any()))
                .ForMember(dest => dest.RepetitionsIntervalTime, opt => opt.MapFrom(src => string.IsNullOrWhiteSpace(src.SecondsInbetweenIndications) ? 0 : int.Parse(src.SecondsInbetweenIndications)))
                .ForMember(dest => dest.RepetitionsIntervalTimeLocked, opt => opt.MapFrom(src => !string.IsNullOrWhiteSpace(src.SecondsInbetweenIndications)))
                .ForMember(dest => dest.RepetitionsMaxNumber, opt => opt.MapFrom(src => string.IsNullOrWhiteSpace(src.NumberOfIndications) ? 0 : int.Parse(src.NumberOfIndications) - 1))
                .ForMember(dest => dest.RepetitionsMaxNumberLocked, opt => opt.MapFrom(src => !string.IsNullOrWhiteSpace(src.NumberOfIndications)))
                .ForMember(dest => dest.ResponseOption, MapResponseOptionToAddCommand)
                .ForMember(dest => dest.ResponseOptionList, opt => opt.Ignore())
                .ForMember(dest => dest.ResponseOptionLocked, opt => opt.MapFrom(src => src.MessageResponseOption != null))
                .ForMember(dest => dest.RetainTime, opt => opt.Ignore())
                .ForMember(dest => dest.RetainTimeLocked, opt => opt.Ignore())
                .ForMember(dest => dest.Subject, opt => opt.MapFrom(src => src.Subject))
                .ForMember(dest => dest.SubjectLocked, opt => opt.MapFrom(src => src.SubjectPredefined))
                .ForMember(dest => dest.TimeToLive, opt => opt.MapFrom(src => src.TimeToLive == null ? 900 : src.TimeToLive.InSeconds))
                .ForMember(dest => dest.TimeToLiveLocked, opt => opt.MapFrom(src => src.TimeToLive != null))
                .ForMember(dest => dest.TemplateName, opt => opt.Ignore())
                .ForMember(dest => dest.UserRecipientIds, MapUserRecipientIdsToAddCommand)
                .ForMember(dest => dest.UseExtendedRedirectionReporting, opt => opt.Ignore())
                .ForMember(dest => dest.TestMode, opt => opt.Ignore()); // This value is not set by the UI

            // View model to UpdateAlertTemplateCommand. It keeps the same member rules as the add
            // map and also copies Id so the command targets the existing template. The two chains
            // are written out separately, so a change to one rule, such as the 900-second
            // TimeToLive default or the minus-one conversion of NumberOfIndications, has to be
            // made in both places or added and updated templates will differ. Id here is the value
            // that the contract map copied into the view model.
            IMappingExpression<AlertTemplateViewModel, UpdateAlertTemplateCommand> ToUpdateMappingsExpression =
                Mapper.CreateMap<AlertTemplateViewModel, UpdateAlertTemplateCommand>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dest => dest.Application, opt => opt.Ignore())
                .ForMember(dest => dest.Body, opt => opt.MapFrom(src => src.Message))
                .ForMember(dest => dest.BodyLocked, opt => opt.MapFrom(src => src.MessagePredefined))
                .ForMember(dest => dest.Category, MapCategoryToUpdateCommand)
                .ForMember(dest => dest.CategoryList, opt => opt.Ignore())
                .ForMember(dest => dest.CategoryLocked, opt => opt.MapFrom(src => src.CategoryPredefined))
                .ForMember(dest => dest.Color, MapColorToUpdateCommand)
                .ForMember(dest => dest.ColorList, opt => opt.Ignore())
                .ForMember(dest => dest.AllowEmptySubjectAndBody, opt => opt.Ignore())
                .ForMember(dest => dest.ColorLocked, opt => opt.MapFrom(src => src.ColorPredefined))
                .ForMember(dest => dest.CreatedByUserId, opt => opt.Ignore())
                .ForMember(dest => dest.GroupRecipientIds, MapGroupRecipientIdsToUpdateCommand)
                .ForMember(dest => dest.TeamRecipientId, MapTeamRecipientIdToUpdateCommand)
                .ForMember(dest => dest.CallIds, opt => opt.Ignore())
                .ForMember(dest => dest.IncludeLocation, opt => opt.MapFrom(src => src.IncludeLocation))
                .ForMember(dest => dest.IncludeSenderInAlert, MapIncludeSenderInAlertToUpdateCommand)
                .ForMember(dest => dest.IncludeSenderInAlertLocked, opt => opt.MapFrom(src => src.ShowSender != null))
                .ForMember(dest => dest.RequiredNumberOfAvailableRecipients, opt => opt.MapFrom(src => src.RequiredNumberOfAvailableRecipients))
                .ForMember(dest => dest.Indication, MapIndicationToUpdateCommand)
                .ForMember(dest => dest.IndicationList, opt => opt.Ignore())
                .ForMember(dest => dest.IndicationLocked, opt => opt.MapFrom(src => src.SoundIndication != null))
                .ForMember(dest => dest.LocationFreeText, opt => opt.MapFrom(src => src.LocationFreeText))
                .ForMember(dest => dest.LocationId, opt => opt.Ignore())
                .ForMember(dest => dest.LocationLocked, opt => opt.MapFrom(src => src.LocationLimitedToFreeText))
                .ForMember(dest => dest.LocationParentsToDisplayInAlert, opt => opt.MapFrom(src => RetrieveLocationPrefix(src.LocationLimitedToSubSetPrefixWithOrganization, src.LocationLimitedToSubSetPrefixWithDutyArea, src.LocationLimitedToSubSetPrefixWithBuilding, src.LocationLimitedToSubSetPrefixWithFloor, src.LocationLimitedToSubSetPrefixWithCorridor, src.LocationLimitedToSubSetPrefixWithRoom)))
                .ForMember(dest => dest.LocationWithOptionsList, opt => opt.MapFrom(src => GetSelectedLocationsFromTree(src.Locations)))
                .ForMember(dest => dest.MultiDeviceMode, MapMultiDeviceModeToUpdateCommand)
                .ForMember(dest => dest.MultiDeviceModeLocked, opt => opt.MapFrom(src => src.MultiDeviceModePredefined))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dest => dest.OrganizationId, opt => opt.MapFrom(src => src.OrganizationId))
                .ForMember(dest => dest.OrganizationWithOptionsList, opt => opt.MapFrom(src => GetSelectedOrganizationsFromTree(src.Locations)))
                .ForMember(dest => dest.OriginatorId, opt => opt.Ignore())
                .ForMember(dest => dest.Priority, MapPriorityToUpdateCommand)
                .ForMember(dest => dest.PriorityList, opt => opt.Ignore())
                .ForMember(dest => dest.PriorityLocked, opt => opt.MapFrom(src => src.Priority != null))
                .ForMember(dest => dest.RecipientsLocked, opt => opt.MapFrom(src => src.Recipients != null && src.Recipients.Any()))
                .ForMember(dest => dest.RepetitionsIntervalTime, opt => opt.MapFrom(src => string.IsNullOrWhiteSpace(src.SecondsInbetweenIndications) ? 0 : int.Parse(src.SecondsInbetweenIndications)))
                .ForMember(dest => dest.RepetitionsIntervalTimeLocked, opt => opt.MapFrom(src => !string.IsNullOrWhiteSpace(src.SecondsInbetweenIndications)))
                .ForMember(dest => dest.RepetitionsMaxNumber, opt => opt.MapFrom(src => string.IsNullOrWhiteSpace(src.NumberOfIndications) ? 0 : int.Parse(src.NumberOfIndications) - 1))
                .ForMember(dest => dest.RepetitionsMaxNumberLocked, opt => opt.MapFrom(src => !string.IsNullOrWhiteSpace(src.NumberOfIndications)))
                .ForMember(dest => dest.ResponseOption, MapResponseOptionToUpdateCommand)
                .ForMember(dest => dest.ResponseOptionList, opt => opt.Ignore())
                .ForMember(dest => dest.ResponseOptionLocked, opt => opt.MapFrom(src => src.MessageResponseOption != null))
                .ForMember(dest => dest.RetainTime, opt => opt.Ignore())
                .ForMember(dest => dest.RetainTimeLocked, opt => opt.Ignore())
                .ForMember(dest => dest.Subject, opt => opt.MapFrom(src => src.Subject))
                .ForMember(dest => dest.SubjectLocked, opt => opt.MapFrom(src => src.SubjectPredefined))
                .ForMember(dest => dest.TemplateName, opt => opt.Ignore())
                .ForMember(dest => dest.TimeToLive, opt => opt.MapFrom(src => src.TimeToLive == null ? 900 : src.TimeToLive.InSeconds))
                .ForMember(dest => dest.TimeToLiveLocked, opt => opt.MapFrom(src => src.TimeToLive != null))
                .ForMember(dest => dest.UserRecipientIds, MapUserRecipientIdsToUpdateCommand)
                .ForMember(dest => dest.UseExtendedRedirectionReporting, opt => opt.Ignore())
                .ForMember(dest => dest.TestMode, opt => opt.Ignore()); // This value is not set by the UI

            // View model to DeleteAlertTemplateCommand. Deleting needs only the template's
            // identifier, so every other member is switched off.
            IMappingExpression<AlertTemplateViewModel, DeleteAlertTemplateCommand> FromDeleteMappingExpression =
                Mapper.CreateMap<AlertTemplateViewModel, DeleteAlertTemplateCommand>();
            // Marks every destination member as ignored first, so no other view-model property
            // with a matching name is copied into the command.
            FromDeleteMappingExpression.ForAllMembers(opt => opt.Ignore());
            // Configured after the blanket ignore, so this rule replaces the ignore for Id and
            // makes it the only value the delete command gets from the view model.
            FromDeleteMappingExpression.ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id));
        }
    }
}
