/*
 * Represents one node in a tree of source locations, with selection and mapping flags, source ids,
 * a trimmed name and a type. Child nodes live in a fixed Locations collection, and
 * IsAnyChildMapped walks that collection recursively to report whether any descendant is mapped.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class SourceLocationUiModel : TimestampModel
    {
        /// <summary>
        /// Readonly, so the child collection instance never changes and the tree grows only by
        /// adding to it.
        /// </summary>
        private readonly ObservableCollection<SourceLocationUiModel> locations =
            new ObservableCollection<SourceLocationUiModel>();
        private int id;
        private int sourceId;
        private int parentSourceId;
        private string name;
        private bool isSelected;
        private bool isMapped;
        private SiteModel site;
        private LocationKindModel locationKind;
        private SourceLocationTypeDataContract locationType;

        public SourceLocationUiModel()
        {
        }
        public int Id
        {
            get { return id; }

            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public bool IsMapped
        {
            get
            {
                return isMapped;
            }
            set
            {
                isMapped = value;
                OnPropertyChanged(() => IsMapped);
            }
        }

        public bool IsAnyChildMapped
        {
            get
            {
                // Looks only at descendants, not at this node itself. For A over B over C with
                // just C mapped, A and B report true and C reports false, and the recursion goes
                // as deep as the tree.
                return locations.Any(a => a.IsMapped || a.IsAnyChildMapped);
            }
        }

        public int SourceId
        {
            get
            {
                return sourceId;
            }
            set
            {
                sourceId = value;
                OnPropertyChanged(() => SourceId);
            }
        }

        public int ParentSourceId
        {
            set
            {
                parentSourceId = value;
                OnPropertyChanged(() => ParentSourceId);
            }
            get
            {
                return parentSourceId;
            }
        }

        public string Name
        {
            get { return name; }

            set
            {
                // Stores the trimmed value, so "  Ward 3 " is kept as "Ward 3"; a null value
                // throws because Trim is called on it.
                name = value.Trim();
                OnPropertyChanged(() => Name);
            }
        }

        public SourceLocationTypeDataContract Type
        {
            get { return locationType; }

            set
            {
                locationType = value;
                OnPropertyChanged(() => Type);
                // IsGeneric depends on the type, so it is announced along with it.
                OnPropertyChanged(() => IsGeneric);
            }
        }

        public LocationKindModel Kind
        {
            get { return locationKind; }

            set
            {
                locationKind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        public ObservableCollection<SourceLocationUiModel> Locations { get { return locations; } }

        public bool IsGeneric
        {
            // True only when the type equals the Generic member.
            get { return locationType == SourceLocationTypeDataContract.Generic; }
        }
    }
}
