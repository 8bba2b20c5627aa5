/*
 * Holds the alert template form as bindable properties. Setting a field, or its Predefined flag,
 * reruns that field's validation, and each Predefined setter also recomputes IsFastSending. The
 * Recipients collection is watched, so an add, remove or swap revalidates recipients, indications
 * and time to live and refreshes the two response-team flags. Validate runs the rules over all
 * current values, and SetSelectedOrganizationsAndLocations applies the stored selections to the
 * location trees. The private Map members give AutoMapper member options that turn the contract
 * into view models and the view model into add and update commands, splitting recipients into
 * user, group and team ids.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using AutoMapper;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds;
    using Ascom.Unite.Services.Commands.Commands;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// The fields of the alert template form, each validated when it is set, and the member maps
    /// used by <see cref="CreateMappings"/>.
    /// </summary>
    public partial class AlertTemplateViewModel
    {
        /// <summary>
        /// A send alert command refuses a body longer than 5000 bytes in UTF-8.
        /// </summary>
        public const int MessageBodyMaxLength = 5000;

        private int id;
        private string name;
        private int organizationId;
        private SiteModel site;
        private string subject;
        /// <summary>
        /// The Predefined flags, together with MultiDeviceModePredefined, are ANDed by
        /// SetIsFastSendingAccordingToPredefinedSettings. All ten must be true for IsFastSending.
        /// </summary>
        private bool subjectPredefined;
        private string message;
        private bool messagePredefined;
        /// <summary>
        /// A null choice view model means nothing is chosen, and the command mappings turn it into
        /// a null value.
        /// </summary>
        private CategoryBaseViewModel category;
        private bool categoryPredefined;
        private AlertColorChoiceViewModel color;
        private bool colorPredefined;
        private PriorityViewModel priority;
        /// <summary>
        /// Replaced only through the Recipients setter, so CollectionChanged stays attached to the
        /// current collection and not to a dropped one.
        /// </summary>
        private ObservableCollection<RecipientSearchHitViewModel> recipients;
        private bool recipientsPredefined;
        private bool recipientsHasBeenRemoved;
        private int requiredNumberOfAvailableRecipients;
        private bool includeLocation;
        private string locationFreeText;
        private bool locationLimitedToFreeText;
        private bool locationLimitedToSubSet;
        private bool locationSelectedByOperator;
        private bool locationLimitedToSubSetPrefixWithOrganization;
        private bool locationLimitedToSubSetPrefixWithDutyArea;
        private bool locationLimitedToSubSetPrefixWithBuilding;
        private bool locationLimitedToSubSetPrefixWithFloor;
        private bool locationLimitedToSubSetPrefixWithCorridor;
        private bool locationLimitedToSubSetPrefixWithRoom;
        private MessageResponseOptionViewModel messageResponseOption;
        private bool messageResponseOptionPredefined;
        private YesNoViewModel showSender;
        private bool showSenderPredefined;
        private SoundIndicationViewModel soundIndication;
        private bool indicationPredefined;
        /// <summary>
        /// The count and the seconds are stored as the typed text. The count checks parse it on
        /// each read, and validation receives the raw string.
        /// </summary>
        private string numberOfIndications;
        private string secondsInbetweenIndications;
        private TimeToLiveViewModel timeToLive;
        private bool timeToLivePredefined;
        private MultiDeviceModeViewModel multiDeviceMode;
        private bool multidevicemodePredefined;
        /// <summary>
        /// Normally derived from the Predefined flags, but the public setter can change it. The
        /// next change of any flag overwrites such a value.
        /// </summary>
        private bool isFastSending;

        public AlertTemplateViewModel()
        {
            // Goes through the setter, so the change handler is attached at once and the
            // recipient-dependent rules run once on the empty collection.
            Recipients = new ObservableCollection<RecipientSearchHitViewModel>();
        }

        public AlertTemplateViewModel(int organizationId)
            : this()
        {
            // Assigned to the field after the chained constructor, so no change notification is
            // raised for OrganizationId here.
            this.organizationId = organizationId;
        }

        public int Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public int OrganizationId
        {
            get => organizationId;
            set => SetProperty(ref organizationId, value);
        }

        public SiteModel Site
        {
            get => site;
            set => SetProperty(ref site, value);
        }

        public string Subject
        {
            get => subject;
            set
            {
                // SetProperty runs first so that ValidateMessage sees the new subject. The message
                // setter runs the same check, so its result follows changes to either field.
                SetProperty(ref subject, value);
                ValidateMessage();
            }
        }

        public bool SubjectPredefined
        {
            get => subjectPredefined;
            set
            {
                // Each Predefined setter stores the flag before validating, so the field's rule
                // and the IsFastSending recomputation both see the new value.
                SetProperty(ref subjectPredefined, value);
                ValidateMessage();
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public string Message
        {
            get => message;
            set
            {
                SetProperty(ref message, value);
                ValidateMessage();
            }
        }

        public bool MessagePredefined
        {
            get => messagePredefined;
            set
            {
                SetProperty(ref messagePredefined, value);
                ValidateMessage();
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public CategoryBaseViewModel Category
        {
            get => category;
            set
            {
                SetProperty(ref category, value);
                // The rule gets the new value directly. CategoryPredefined reruns it with the
                // stored field instead.
                ValidateCategoryProperty(value);
            }
        }

        public bool CategoryPredefined
        {
            get => categoryPredefined;
            set
            {
                SetProperty(ref categoryPredefined, value);
                ValidateCategoryProperty(category);
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public AlertColorChoiceViewModel Color
        {
            get => color;
            set
            {
                SetProperty(ref color, value);
                ValidateColorProperty(value);
            }
        }

        public bool ColorPredefined
        {
            get => colorPredefined;
            set
            {
                SetProperty(ref colorPredefined, value);
                ValidateColorProperty(color);
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public PriorityViewModel Priority
        {
            get => priority;
            set => SetProperty(ref priority, value);
        }

        public ObservableCollection<RecipientSearchHitViewModel> Recipients
        {
            get => recipients;
            set
            {
                if (recipients != null)
                {
                    // Unhooking first also means that assigning the same instance again leaves
                    // exactly one subscription, not two.
                    recipients.CollectionChanged -= OnRecipientsChanged;
                }

                // A null assignment is replaced by an empty collection, so the OfType queries over
                // Recipients never meet null.
                SetProperty(ref recipients, value ?? new ObservableCollection<RecipientSearchHitViewModel>());
                recipients.CollectionChanged += OnRecipientsChanged;
                // Swapping the whole collection raises no CollectionChanged, so the handler is
                // called by hand. It ignores both sender and arguments, so null arguments are
                // fine.
                OnRecipientsChanged(recipients, null);
            }
        }

        public bool RecipientsPredefined
        {
            get => recipientsPredefined;
            set
            {
                SetProperty(ref recipientsPredefined, value);
                ValidateRecipientsProperty(recipients);
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public bool RecipientsHasBeenRemoved
        {
            get => recipientsHasBeenRemoved;
            set => SetProperty(ref recipientsHasBeenRemoved, value);
        }

        /// <summary>
        /// A group recipient of the response team kind makes the template a response team alert.
        /// </summary>
        public bool HasSelectedResponseTeamRecipient => Recipients.OfType<RecipientSearchHitGroupViewModel>().Any(group => group.SendKind == MessagingGroupSendKindModel.ResponseTeam);

        /// <summary>
        /// Neither response-team property has a setter. OnRecipientsChanged raises a notification
        /// for both on every recipient change.
        /// </summary>
        public bool HasNotSelectedResponseTeamRecipient => !HasSelectedResponseTeamRecipient;

        public int RequiredNumberOfAvailableRecipients
        {
            get => requiredNumberOfAvailableRecipients;
            set => SetProperty(ref requiredNumberOfAvailableRecipients, value);
        }

        /// <summary>
        /// The organization tree first and the location tree last, filled by the dialog.
        /// </summary>
        public ObservableCollection<NodeBaseViewModel> Locations { get; } = new ObservableCollection<NodeBaseViewModel>();

        /// <summary>
        /// Selections are matched to tree nodes by Id. If two entries share an Id, FirstOrDefault
        /// uses only the first.
        /// </summary>
        public ICollection<AlertOrganizationOrLocationWithOptionsContract> OrganizationWithOptionsList { get; set; } = new List<AlertOrganizationOrLocationWithOptionsContract>();

        public ICollection<AlertOrganizationOrLocationWithOptionsContract> LocationWithOptionsList { get; set; } = new List<AlertOrganizationOrLocationWithOptionsContract>();

        public bool IncludeLocation
        {
            get => includeLocation;
            set
            {
                SetProperty(ref includeLocation, value);
                // The free-text rule is rerun with the stored text when IncludeLocation or
                // LocationLimitedToFreeText changes, as well as when the text changes.
                ValidateLocationFreeTextProperty(locationFreeText);
            }
        }

        public string LocationFreeText
        {
            get => locationFreeText;
            set
            {
                SetProperty(ref locationFreeText, value);
                ValidateLocationFreeTextProperty(value);
            }
        }

        public bool LocationLimitedToFreeText
        {
            get => locationLimitedToFreeText;
            set
            {
                SetProperty(ref locationLimitedToFreeText, value);
                ValidateLocationFreeTextProperty(locationFreeText);
            }
        }

        /// <summary>
        /// The subset, operator and prefix flags run no validation and do not take part in
        /// IsFastSending.
        /// </summary>
        public bool LocationLimitedToSubSet
        {
            get => locationLimitedToSubSet;
            set => SetProperty(ref locationLimitedToSubSet, value);
        }

        public bool LocationSelectedByOperator
        {
            get => locationSelectedByOperator;
            set => SetProperty(ref locationSelectedByOperator, value);
        }

        public bool LocationLimitedToSubSetPrefixWithOrganization
        {
            get => locationLimitedToSubSetPrefixWithOrganization;
            set => SetProperty(ref locationLimitedToSubSetPrefixWithOrganization, value);
        }

        public bool LocationLimitedToSubSetPrefixWithDutyArea
        {
            get => locationLimitedToSubSetPrefixWithDutyArea;
            set => SetProperty(ref locationLimitedToSubSetPrefixWithDutyArea, value);
        }

        public bool LocationLimitedToSubSetPrefixWithBuilding
        {
            get => locationLimitedToSubSetPrefixWithBuilding;
            set => SetProperty(ref locationLimitedToSubSetPrefixWithBuilding, value);
        }

        public bool LocationLimitedToSubSetPrefixWithFloor
        {
            get => locationLimitedToSubSetPrefixWithFloor;
            set => SetProperty(ref locationLimitedToSubSetPrefixWithFloor, value);
        }

        public bool LocationLimitedToSubSetPrefixWithCorridor
        {
            get => locationLimitedToSubSetPrefixWithCorridor;
            set => SetProperty(ref locationLimitedToSubSetPrefixWithCorridor, value);
        }

        public bool LocationLimitedToSubSetPrefixWithRoom
        {
            get => locationLimitedToSubSetPrefixWithRoom;
            set => SetProperty(ref locationLimitedToSubSetPrefixWithRoom, value);
        }

        public MessageResponseOptionViewModel MessageResponseOption
        {
            get => messageResponseOption;
            set
            {
                SetProperty(ref messageResponseOption, value);
                ValidateMessageResponseOptionProperty(value);
            }
        }

        public bool MessageResponseOptionPredefined
        {
            get => messageResponseOptionPredefined;
            set
            {
                SetProperty(ref messageResponseOptionPredefined, value);
                ValidateMessageResponseOptionProperty(messageResponseOption);
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public YesNoViewModel ShowSender
        {
            get => showSender;
            set
            {
                SetProperty(ref showSender, value);
                ValidateShowSenderProperty(value);
            }
        }

        public bool ShowSenderPredefined
        {
            get => showSenderPredefined;
            set
            {
                SetProperty(ref showSenderPredefined, value);
                ValidateShowSenderProperty(showSender);
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public SoundIndicationViewModel SoundIndication
        {
            get => soundIndication;
            set
            {
                SetProperty(ref soundIndication, value);
                ValidateSoundIndicationProperty(value);
            }
        }

        public bool IndicationPredefined
        {
            get => indicationPredefined;
            set
            {
                SetProperty(ref indicationPredefined, value);
                ValidateIndications();
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        public string NumberOfIndications
        {
            get => numberOfIndications;
            set
            {
                SetProperty(ref numberOfIndications, value);
                // The seconds rule is rerun with its stored value whenever the count changes.
                // Changing the seconds alone does not revalidate the count.
                ValidateNumberOfIndicationsProperty(value);
                ValidateSecondsInbetweenIndicationsProperty(secondsInbetweenIndications);
            }
        }

        /// <summary>
        /// "1" makes only this true and "3" makes only the next one true. "", "abc", "0" or "-2"
        /// make both false. Neither gets a change notification from the NumberOfIndications setter.
        /// </summary>
        public bool NumberOfIndicationsIsEqualToOne => int.TryParse(numberOfIndications, out var count) && count == 1;

        public bool NumberOfIndicationsIsGreaterThanOne => int.TryParse(numberOfIndications, out var count) && count > 1;

        public string SecondsInbetweenIndications
        {
            get => secondsInbetweenIndications;
            set
            {
                SetProperty(ref secondsInbetweenIndications, value);
                ValidateSecondsInbetweenIndicationsProperty(value);
            }
        }

        public TimeToLiveViewModel TimeToLive
        {
            get => timeToLive;
            set
            {
                SetProperty(ref timeToLive, value);
                ValidateTimeToLiveProperty(value);
            }
        }

        public bool TimeToLivePredefined
        {
            get => timeToLivePredefined;
            set
            {
                SetProperty(ref timeToLivePredefined, value);
                ValidateTimeToLiveProperty(timeToLive);
                SetIsFastSendingAccordingToPredefinedSettings();
            }
        }

        /// <summary>
        /// A template is sent fast, without the operator being asked, when every setting is predefined.
        /// </summary>
        public bool IsFastSending
        {
            get => isFastSending;
            set => SetProperty(ref isFastSending, value);
        }

        public void SetIsFastSendingAccordingToPredefinedSettings()
        {
            // The && chain stops at the first false flag. For example, nine flags true and
            // MultiDeviceModePredefined false gives false, which is then stored and notified
            // through the IsFastSending setter.
            IsFastSending = SubjectPredefined && MessagePredefined && CategoryPredefined && ColorPredefined && RecipientsPredefined
                            && MessageResponseOptionPredefined && ShowSenderPredefined && IndicationPredefined && TimeToLivePredefined
                            && MultiDeviceModePredefined;
        }

        public void ClearIndicationSettings()
        {
            // Each assignment goes through its setter and runs its rule. Afterwards the count
            // parses as neither one nor more than one.
            SoundIndication = null;
            NumberOfIndications = string.Empty;
            SecondsInbetweenIndications = string.Empty;
        }

        public void ClearTimeToLiveSetting()
        {
            // Goes through the setter, so the time-to-live rule runs with null.
            TimeToLive = null;
        }

        /// <summary>
        /// Runs every rule of the form.
        /// </summary>
        public void Validate()
        {
            // Works from the stored values, so fields whose setters never ran are checked too.
            // Only this method calls ValidateLocations among the members above.
            ValidateMessage();
            ValidateCategoryProperty(category);
            ValidateColorProperty(color);
            ValidateRecipientsProperty(recipients);
            ValidateLocations(Locations);
            ValidateLocationFreeTextProperty(locationFreeText);
            ValidateShowSenderProperty(showSender);
            ValidateMessageResponseOptionProperty(messageResponseOption);
            ValidateIndications();
            ValidateTimeToLiveProperty(timeToLive);
            ValidateMultiDeviceModeProperty(multiDeviceMode);
        }

        /// <summary>
        /// Marks the tree nodes named by the stored organization and location selections.
        /// </summary>
        public void SetSelectedOrganizationsAndLocations()
        {
            // The top nodes come out of Locations, so call this only after both trees have been
            // put into it.
            SelectOrganizations(GetOrganizationTopNode(Locations).Organizations);
            SelectLocations(GetLocationTopNode(Locations).Locations);
        }

        private void SelectOrganizations(IEnumerable<OrganizationNodeViewModel> nodes)
        {
            // Walks the organization tree depth first. A node with a stored entry takes its
            // Include and IncludeChildren, and a node without one keeps its current state. For
            // example, an entry with Id 7, Include true and IncludeChildren false selects node 7
            // and sets SelectAllChildLocations false.
            foreach (var node in nodes)
            {
                var selection = OrganizationWithOptionsList.FirstOrDefault(item => item.Id == node.Id);
                if (selection != null)
                {
                    node.IsSelected = selection.Include;
                    node.SelectAllChildLocations = selection.IncludeChildren;
                }

                // Children are visited whether or not the parent matched, so a stored entry
                // anywhere in the tree is applied.
                SelectOrganizations(node.Organizations);
            }
        }

        private void SelectLocations(IEnumerable<LocationNodeViewModel> nodes)
        {
            // The same depth-first walk for the location tree, where IncludeChildren goes to the
            // node's IncludeChildren rather than SelectAllChildLocations.
            foreach (var node in nodes)
            {
                var selection = LocationWithOptionsList.FirstOrDefault(item => item.Id == node.Id);
                if (selection != null)
                {
                    node.IsSelected = selection.Include;
                    node.IncludeChildren = selection.IncludeChildren;
                }

                SelectLocations(node.Locations);
            }
        }

        private void OnRecipientsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Runs for every collection event and for each manual call from the Recipients setter,
            // rerunning the recipient, indication and time-to-live rules with the stored values.
            ValidateRecipientsProperty(recipients);
            ValidateIndications();
            ValidateTimeToLiveProperty(timeToLive);
            OnPropertyChanged(nameof(HasSelectedResponseTeamRecipient));
            OnPropertyChanged(nameof(HasNotSelectedResponseTeamRecipient));
        }

        private void ValidateMessage()
        {
            // Both rules are built from the message text and checked together in one
            // ValidateMultipleRules call.
            ValidateMultipleRules(new[] { CreateCheckMessageAndSubjectRule(message), CreateCheckMessageMaxLengthRule(message) });
        }

        private void ValidateIndications()
        {
            // The three indication rules run with stored values. This is called from
            // IndicationPredefined, recipient changes and Validate.
            ValidateSoundIndicationProperty(soundIndication);
            ValidateNumberOfIndicationsProperty(numberOfIndications);
            ValidateSecondsInbetweenIndicationsProperty(secondsInbetweenIndications);
        }

        private void MapColorFromContract(IMemberConfigurationExpression<AlertTemplateContract> opt) =>
            opt.MapFrom(src => src.Color.HasValue ? new AlertColorChoiceViewModel(src.Color.Convert()) : null);

        private void MapMultiDeviceModeFromContract(IMemberConfigurationExpression<AlertTemplateContract> opt) =>
            opt.MapFrom(src => new MultiDeviceModeViewModel(src.MultiDeviceMode));

        private void MapPriorityFromContract(IMemberConfigurationExpression<AlertTemplateContract> opt) =>
            opt.MapFrom(src => src.Priority.HasValue ? new PriorityViewModel(src.Priority.Value) : null);

        private void MapRecipientsFromContract(IMemberConfigurationExpression<AlertTemplateContract> opt) =>
            opt.MapFrom(src => new ObservableCollection<RecipientSearchHitViewModel>(RetrieveRecipients(src.UserRecipientIds, src.GroupRecipientIds, src.TeamRecipientId)));

        private void MapShowSenderFromContract(IMemberConfigurationExpression<AlertTemplateContract> opt) =>
            opt.MapFrom(src => src.IncludeSenderInAlert.HasValue ? new YesNoViewModel(src.IncludeSenderInAlert.Value) : null);

        private void MapSoundIndicationFromContract(IMemberConfigurationExpression<AlertTemplateContract> opt) =>
            opt.MapFrom(src => src.Indication.HasValue ? new SoundIndicationViewModel(src.Indication.Value) : null);

        /// <summary>
        /// Each add and update pair calls the same static helper, so both commands always get
        /// identical category, colour and recipient values.
        /// </summary>
        private void MapCategoryToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => CategoryOf(src));

        private void MapCategoryToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => CategoryOf(src));

        private void MapColorToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => ColorOf(src));

        private void MapColorToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => ColorOf(src));

        private void MapGroupRecipientIdsToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => GroupRecipientIdsOf(src));

        private void MapGroupRecipientIdsToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => GroupRecipientIdsOf(src));

        private void MapTeamRecipientIdToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => TeamRecipientIdOf(src));

        private void MapTeamRecipientIdToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => TeamRecipientIdOf(src));

        private void MapUserRecipientIdsToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => UserRecipientIdsOf(src));

        private void MapUserRecipientIdsToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => UserRecipientIdsOf(src));

        /// <summary>
        /// A null ShowSender maps to null rather than false, so "not chosen" stays distinct from
        /// "no". The indication, priority and response option mappings below follow the same
        /// pattern.
        /// </summary>
        private void MapIncludeSenderInAlertToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.ShowSender == null ? (bool?)null : src.ShowSender.IsYes);

        private void MapIncludeSenderInAlertToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.ShowSender == null ? (bool?)null : src.ShowSender.IsYes);

        private void MapIndicationToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.SoundIndication == null ? (AlertIndicationEnum?)null : src.SoundIndication.AlertIndicationEnum);

        private void MapIndicationToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.SoundIndication == null ? (AlertIndicationEnum?)null : src.SoundIndication.AlertIndicationEnum);

        /// <summary>
        /// A missing MultiDeviceMode maps to the enum's default value, not to null.
        /// </summary>
        private void MapMultiDeviceModeToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.MultiDeviceMode == null ? default : src.MultiDeviceMode.MultiDeviceMode);

        private void MapMultiDeviceModeToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.MultiDeviceMode == null ? default : src.MultiDeviceMode.MultiDeviceMode);

        private void MapPriorityToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.Priority == null ? (AlertPriorityEnum?)null : src.Priority.PriorityEnum);

        private void MapPriorityToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.Priority == null ? (AlertPriorityEnum?)null : src.Priority.PriorityEnum);

        private void MapResponseOptionToAddCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.MessageResponseOption == null ? (AlertResponseOptionEnum?)null : src.MessageResponseOption.ResponseOptionEnum);

        private void MapResponseOptionToUpdateCommand(IMemberConfigurationExpression<AlertTemplateViewModel> opt) => opt.MapFrom(src => src.MessageResponseOption == null ? (AlertResponseOptionEnum?)null : src.MessageResponseOption.ResponseOptionEnum);

        private static AlertCategoryEnum? CategoryOf(AlertTemplateViewModel src) => src.Category == null ? (AlertCategoryEnum?)null : src.Category.CategoryEnum;

        /// <summary>
        /// The UI colour is converted to the commands' AlertColorEnum, and a null choice gives
        /// null.
        /// </summary>
        private static Services.Commands.DataContracts.AlertColorEnum? ColorOf(AlertTemplateViewModel src) => src.Color == null ? null : src.Color.AlertColor.Convert();

        /// <summary>
        /// Only user hits are taken. For example, user 4, plain group 9 and response-team group 12
        /// give [4] here, [9] as group ids and 12 as team id.
        /// </summary>
        private static ICollection<int> UserRecipientIdsOf(AlertTemplateViewModel src) =>
            src.Recipients.OfType<RecipientSearchHitUserViewModel>().Select(recipient => recipient.Id).ToList();

        /// <summary>
        /// Response-team groups are left out here because they go to TeamRecipientId instead.
        /// </summary>
        private static ICollection<int> GroupRecipientIdsOf(AlertTemplateViewModel src) =>
            src.Recipients.OfType<RecipientSearchHitGroupViewModel>().Where(group => group.SendKind != MessagingGroupSendKindModel.ResponseTeam).Select(group => group.Id).ToList();

        /// <summary>
        /// Only the first response-team group in Recipients order is sent. With none, the cast to
        /// int? makes FirstOrDefault return null rather than 0.
        /// </summary>
        private static int? TeamRecipientIdOf(AlertTemplateViewModel src) =>
            src.Recipients.OfType<RecipientSearchHitGroupViewModel>().Where(group => group.SendKind == MessagingGroupSendKindModel.ResponseTeam).Select(group => (int?)group.Id).FirstOrDefault();
    }
}
