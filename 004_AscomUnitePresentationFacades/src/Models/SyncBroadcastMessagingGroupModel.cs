/*
 * Holds a broadcast messaging group for data binding. Each setter stores its value and raises a
 * change notification through the inherited OnPropertyChanged, and the base class adds Timestamp
 * and ModelOperation. Category ids and names sit in private readonly lists whose contents are
 * replaced on assignment, so bound views keep reading the same list instances. Name and the two
 * category strings are computed on every read rather than stored.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System.Collections.Generic;
    using System.Text;

    public class SyncBroadcastMessagingGroupModel : TimestampModel {
        #region Fields

        private readonly List<int> moduleCategoryIds = new List<int>();

        private readonly List<string> categoryNames = new List<string>();

        private int id;
        private int moduleId;
        private string description;
        private string callId;
        private string moduleMessagingGroupId;

        #endregion

        #region Public Properties

        public int Id {
            get => this.id;

            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public int ModuleId {
            get => this.moduleId;

            set {
                this.moduleId = value;
                this.OnPropertyChanged(() => this.ModuleId);
            }
        }

        public string Description {
            get => this.description;

            set {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
                //// Description of the broadcast group might be empty, thus using Callnumber as Name
                this.OnPropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Falls back to "B " plus CallId when Description is null or empty, so CallId "1234" gives
        /// "B 1234". The Name notification is raised only from the Description setter.
        /// </summary>
        public string Name => string.IsNullOrEmpty(this.Description) ? "B " + this.CallId : this.Description;

        public string CallId {
            get => this.callId;

            set {
                this.callId = value;
                this.OnPropertyChanged(() => this.CallId);
            }
        }

        public string ModuleMessagingGroupId {
            get => this.moduleMessagingGroupId;

            set {
                this.moduleMessagingGroupId = value;
                this.OnPropertyChanged(() => this.ModuleMessagingGroupId);
            }
        }

        public IEnumerable<int> ModuleCategoryIds {
            get => this.moduleCategoryIds;

            set {
                // Assigning the list's own instance back returns early. Otherwise Clear would
                // empty that list before AddRange read from it, and every id would be lost.
                if (Equals(value, this.moduleCategoryIds)) {
                    return;
                }

                this.moduleCategoryIds.Clear();
                this.moduleCategoryIds.AddRange(value);
                this.OnPropertyChanged(() => this.ModuleCategoryIds);
            }
        }

        public IEnumerable<string> CategoryNames {
            get => this.categoryNames;

            set {
                if (Equals(value, this.categoryNames)) {
                    return;
                }

                this.categoryNames.Clear();
                this.categoryNames.AddRange(value);
                this.OnPropertyChanged(() => this.CategoryNames);
            }
        }

        /// <summary>
        /// An index never reaches int.MaxValue, so the full string never gets the " ..." suffix.
        /// </summary>
        public string CategoriesByNameFull => this.JoinCategoriesByName(int.MaxValue);

        public string CategoriesByNameShortened => this.JoinCategoriesByName(3);

        #endregion

        #region Private Methods

        /// <summary>
        /// Joins the names with ", ", and when the index reaches max it appends " ..." and stops.
        /// With names A, B, C, D and max 3 the result is "A, B, C ...", exactly three names give
        /// "A, B, C" with no suffix, and an empty list gives an empty string.
        /// </summary>
        private string JoinCategoriesByName(int max) {
            var names = new StringBuilder();
            if (this.categoryNames == null) {
                return string.Empty;
            }

            for (var i = 0; i < this.categoryNames.Count; i++) {
                if (i == max) {
                    names.Append(" ...");
                    break;
                }

                names.Append(names.Length == 0 ? string.Empty : ", ").Append(this.categoryNames[i]);
            }

            return names.ToString();
        }
        #endregion
    }
}
