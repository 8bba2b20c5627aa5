using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Ascom.Unite.UtilityLibrary.Comparers;
using AutoMapper;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    /// <summary>
    /// Predefined message edited in setup; mapped from its contract and from itself, and mapped to
    /// the add, update and delete commands. Validation runs only once the message has an Id above
    /// zero.
    /// </summary>
    public class UniteMessagePredefinedNewModel : ValidationObject, IMapFrom<UniteMessagePredefinedContract>, IMapFrom<UniteMessagePredefinedNewModel>, IMapTo<AddUniteMessagePredefinedCommand>, IMapTo<UpdateUniteMessagePredefinedCommand>, IMapTo<DeleteUniteMessagePredefinedCommand>, IHaveCustomMappings
    {
        ObservableCollection<int> organizationIds = new ObservableCollection<int>();

        ObservableCollection<OrganizationUiModel> organizations = new ObservableCollection<OrganizationUiModel>();
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        int id;
        public int Id
        {
            get { return id; }
            set
            {
                // Equal values return early so that no change notification or validation runs.
                if (value == id) return;
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        string label;
        /// <summary>
        /// Every setter that changes Label, Title or Message validates and then raises CanSave,
        /// because CanSave depends on HasErrors after validation.
        /// </summary>
        public string Label
        {
            get { return label; }
            set
            {
                if (value == label) return;
                label = value;
                OnPropertyChanged(() => Label);
                ValidateLabel();
                OnPropertyChanged(() => CanSave);
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        string title;
        public string Title
        {
            get { return title; }
            set
            {
                if (value == title) return;
                title = value;
                OnPropertyChanged(() => Title);
                ValidateTitleAndMessage();
                OnPropertyChanged(() => CanSave);
            }
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        string message;
        public string Message
        {
            get { return message; }
            set
            {
                if (value == message) return;
                message = value;
                OnPropertyChanged(() => Message);
                ValidateTitleAndMessage();
                OnPropertyChanged(() => CanSave);
            }
        }

        /// <summary>
        /// Gets or sets the organization ids.
        /// </summary>
        /// <value>The organization ids.</value>
        public ObservableCollection<int> OrganizationIds
        {
            get
            {
                return organizationIds;
            }
            // Replacing the collection also refreshes the checked-organization views that bindings
            // read from.
            set
            {
                if (Equals(value, organizationIds)) return;
                organizationIds = value;
                OnPropertyChanged(() => OrganizationIds);
                OnPropertyChanged(() => CheckedOrganizations);
                OnPropertyChanged(() => CheckedOrganizationsText);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editing.
        /// </summary>
        /// <value><c>true</c> if this instance is editing; otherwise, <c>false</c>.</value>
        bool isEditing;
        [IgnoreMap]
        public bool IsEditing
        {
            get { return isEditing; }
            set
            {
                isEditing = value;
                OnPropertyChanged(() => IsEditing);
                OnPropertyChanged(() => CanDelete);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is virgin.
        /// </summary>
        /// <value><c>true</c> if this instance is virgin; otherwise, <c>false</c>.</value>
        public bool IsVirgin
        {
            // An Id of zero or less means the message has not been stored yet; validation is
            // skipped for it.
            get { return this.Id <= 0; }
        }

        /// <summary>
        /// Gets a value indicating whether [can delete].
        /// </summary>
        /// <value><c>true</c> if [can delete]; otherwise, <c>false</c>.</value>
        public bool CanDelete
        {
            // Delete is offered only while the message is not being edited.
            get { return !IsEditing; }
        }

        /// <summary>
        /// Gets a value indicating whether [can save].
        /// </summary>
        /// <value><c>true</c> if [can save]; otherwise, <c>false</c>.</value>
        public bool CanSave
        {
            // Save needs edit mode and no validation errors.
            get { return IsEditing && !HasErrors; }
        }

        /// <summary>
        /// Gets or sets the save error message.
        /// </summary>
        /// <value>The save error message.</value>
        string saveErrorMessage;
        [IgnoreMap]
        public string SaveErrorMessage
        {
            get { return saveErrorMessage; }
            set
            {
                saveErrorMessage = value;
                OnPropertyChanged(() => SaveErrorMessage);
            }
        }

        /// <summary>
        /// Built from Organizations on each read, not from OrganizationIds.
        /// </summary>
        [IgnoreMap]
        public IEnumerable<OrganizationUiModel> CheckedOrganizations => Organizations.Where(o => o.IsSelected);

        [IgnoreMap]
        public ObservableCollection<OrganizationUiModel> Organizations
        {
            get
            {
                return organizations;
            }
            set
            {
                organizations = value;
                OnPropertyChanged(() => Organizations);
            }
        }

        /// <summary>
        /// No selection is shown as "All"; otherwise the names are sorted naturally, so "Ward 2"
        /// comes before "Ward 10".
        /// </summary>
        [IgnoreMap]
        public string CheckedOrganizationsText => CheckedOrganizations.Any() ? string.Join(", ", CheckedOrganizations.Select(org => org.Name).OrderBy(org => org, new NaturalSortComparer())) : "All";


        /// <summary>
        /// Raises the can save and is virgin changed.
        /// </summary>
        public void RaiseCanSaveAndIsVirginChanged()
        {
            OnPropertyChanged(() => CanSave);
            OnPropertyChanged(() => IsVirgin);
        }

        /// <summary>
        /// Raises the checked organizations text changed.
        /// </summary>
        public void RaiseCheckedOrganizationsChanged()
        {
            OnPropertyChanged(() => CheckedOrganizationsText);
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns><c>true</c> if there are errors, <c>false</c> otherwise.</returns>
        public bool Validate()
        {
            ValidateLabel();
            ValidateTitleAndMessage();
            return HasErrors;
        }

        protected void ValidateLabel()
        {
            // Label is checked on its own, and Title and Message are each checked under the
            // combined Title + Message key.
            if (!IsVirgin)
            {
                ValidateNotNullOrSpace(Label, () => Label, LocalizationResource.UniteMessagePredefined_Label_CannotBeEmpty);
                ValidateNotNullOrSpace(Title, () => Title + Message, LocalizationResource.UniteMessagePredefined_TitleMessage_CannotBeEmpty);
                ValidateNotNullOrSpace(Message, () => Title + Message, LocalizationResource.UniteMessagePredefined_TitleMessage_CannotBeEmpty);
            }
        }

        /// <summary>
        /// Validates the title and message.
        /// </summary>
        protected void ValidateTitleAndMessage()
        {
            if (!IsVirgin)
            {
                // At least one of Title and Message must be filled; once either has text, the
                // errors on both are cleared.
                if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Message))
                {
                    ValidateNotNullOrSpace(Title, () => Title, LocalizationResource.UniteMessagePredefined_TitleMessage_CannotBeEmpty);
                    ValidateNotNullOrSpace(Message, () => Message, LocalizationResource.UniteMessagePredefined_TitleMessage_CannotBeEmpty);
                }
                else
                {
                    ClearErrors(() => Title);
                    ClearErrors(() => Message);
                }
            }
        }

        /// <summary>
        /// Commands take the ids of the selected Organizations, not the OrganizationIds collection.
        /// </summary>
        public void CreateMappings(IConfiguration configuration)
        {
            // From UI model to Contract Service Model
            Mapper.CreateMap<UniteMessagePredefinedNewModel, AddUniteMessagePredefinedCommand>()
                .ForMember(d => d.OrganizationIds, m => m.MapFrom(s => s.Organizations.Where(o => o.IsSelected).Select(o => o.Id)));
            Mapper.CreateMap<UniteMessagePredefinedNewModel, UpdateUniteMessagePredefinedCommand>()
                 .ForMember(d => d.OrganizationIds, m => m.MapFrom(s => s.Organizations.Where(o => o.IsSelected).Select(o => o.Id)));
        }
    }
}
