/*
 * Holds one source organization with selection and mapping flags and a top-level list of
 * SourceLocationUiModel trees. IsAnyChildMapped asks each top-level location whether it, or
 * anything below it, is mapped.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class SourceOrganizationUiModel : TimestampModel
    {
        private int id;
        private int sourceId;
        private string name;
        private bool isSelected;
        private bool isMapped;
        /// <summary>
        /// Not readonly, because the Locations setter can swap in a whole new collection and
        /// announces the change.
        /// </summary>
        private ObservableCollection<SourceLocationUiModel> locations =
            new ObservableCollection<SourceLocationUiModel>();

        public SourceOrganizationUiModel()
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

        public string Name
        {
            get { return name; }

            set
            {
                // Trims before storing, and a null name throws on Trim.
                name = value.Trim();
                OnPropertyChanged(() => Name);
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
                // Unlike the location class, this counts the top-level locations themselves as
                // well as their descendants, so one mapped location is enough; an empty list gives
                // false.
                return locations.Any(a => a.IsMapped || a.IsAnyChildMapped);
            }
        }

        public ObservableCollection<SourceLocationUiModel> Locations
        {
            get { return locations; }
            set
            {
                locations = value;
                OnPropertyChanged(() => Locations);
            }
        }
    }
}
