/*
 * Represents one bindable node in the settings navigation tree, mapped from menu contracts and
 * nested through Children. Each property raises change notification through SetProperty, so bound
 * views update when a value changes. IsExpanded and IsSelected hold tree-view state only and are
 * left out of both mappings, so mapping a contract never resets them.
 */
using System;
using System.Collections.ObjectModel;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Models
{
    /// <summary>
    /// Node type for both category menu entries and grouped-settings menu entries, which share this
    /// shape.
    /// </summary>
    public class ApplicationSettingMenuItem : BindableBase, IHaveCustomMappings
    {
        private Guid applicationIdentifier;
        private string categoryKey;
        private ApplicationSettingCategoryLevelEnum level;
        private bool hidden;
        private int sortOrder;
        private string header;
        private string description;
        private string visibility;
        private bool isExpanded;
        private bool isSelected;

        public Guid ApplicationIdentifier
        {
            get
            {
                return applicationIdentifier;
            }

            set
            {
                SetProperty(ref applicationIdentifier, value);
            }
        }

        public string CategoryKey
        {
            get
            {
                return categoryKey;
            }

            set
            {
                SetProperty(ref categoryKey, value);
            }
        }

        public ApplicationSettingCategoryLevelEnum Level
        {
            get
            {
                return level;
            }

            set
            {
                SetProperty(ref level, value);
            }
        }

        public bool Hidden
        {
            get
            {
                return hidden;
            }

            set
            {
                SetProperty(ref hidden, value);
            }
        }

        public int SortOrder
        {
            get
            {
                return sortOrder;
            }

            set
            {
                SetProperty(ref sortOrder, value);
            }
        }

        public string Header
        {
            get => header;
            set => SetProperty(ref header, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        /// <summary>
        /// Visibility value carried by this menu entry, of the kind that
        /// ApplicationSettingCategoryModel.IsValidAsync takes to select settings.
        /// </summary>
        public string Visibility
        {
            get => visibility;
            set => SetProperty(ref visibility, value);
        }

        /// <summary>
        /// Tree state set by the view rather than by the contract; it starts as false.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }

            set
            {
                SetProperty(ref isExpanded, value);
            }
        }

        /// <summary>
        /// Selection state set by the view; it starts as false and is not overwritten by mapping.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                SetProperty(ref isSelected, value);
            }
        }

        /// <summary>
        /// Read-only reference holding nested nodes; callers fill it, since neither mapping ignores
        /// or configures it.
        /// </summary>
        public ObservableCollection<ApplicationSettingMenuItem> Children { get; } = new ObservableCollection<ApplicationSettingMenuItem>();

        /// <summary>
        /// Registers maps from both menu contract types onto this node, leaving IsExpanded and
        /// IsSelected unmapped.
        /// </summary>
        public void CreateMappings(AutoMapper.IConfiguration configuration)
        {
            AutoMapper.Mapper.CreateMap<ApplicationSettingMenuContract, ApplicationSettingMenuItem>()
                .ForMember(dest => dest.IsExpanded, opt => opt.Ignore())
                .ForMember(dest => dest.IsSelected, opt => opt.Ignore());

            AutoMapper.Mapper.CreateMap<ApplicationSettingGroupedSettingsMenuContract, ApplicationSettingMenuItem>()
                .ForMember(dest => dest.IsExpanded, opt => opt.Ignore())
                .ForMember(dest => dest.IsSelected, opt => opt.Ignore());
        }
    }
}
