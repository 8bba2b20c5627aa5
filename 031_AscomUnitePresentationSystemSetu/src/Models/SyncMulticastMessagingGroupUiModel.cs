/*
 * Extends the multicast group model with display data: a name that falls back to "M " plus the
 * call id when Description is empty, a member count, category names joined for full or shortened
 * display, and category entries whose fix state is summarized in two flags. The constructor
 * listens to the object's own PropertyChanged, so a Description change also raises Name and
 * NameHasBeenFabricated. Both collection setters refill the existing instance instead of replacing
 * it. The two summary flags are raised only from the IncompleteOrBadCategories setter and
 * RaiseIncompleteOrBadCategoriesChanged, so code that edits an entry's User or RemovalAccepted
 * needs to call that method itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class SyncMulticastMessagingGroupUiModel : SyncMulticastMessagingGroupModel
    {
        private readonly List<string> categoryNames = new List<string>();
        private readonly ObservableCollection<SyncMulticastMessagingGroupIncompleteOrBadCategory> incompleteOrBadCategories =
            new ObservableCollection<SyncMulticastMessagingGroupIncompleteOrBadCategory>();
        private int memberCount;

        public SyncMulticastMessagingGroupUiModel()
        {
            // Name and NameHasBeenFabricated are derived from Description, so they are raised
            // again whenever a Description change notification arrives.
            this.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == nameof(this.Description))
                    {
                        this.OnPropertyChanged(() => this.NameHasBeenFabricated);
                        this.OnPropertyChanged(() => this.Name);
                    }
                };
        }

        public bool NameHasBeenFabricated => string.IsNullOrEmpty(this.Description);

        /// <summary>
        /// Example: with an empty Description and CallId 1234, Name is "M 1234".
        /// </summary>
        public string Name => string.IsNullOrEmpty(this.Description) ? $"M {this.CallId}" : this.Description;

        public int MemberCount
        {
            get => this.memberCount;
            set
            {
                this.memberCount = value;
                this.OnPropertyChanged(() => this.MemberCount);
            }
        }

        public IEnumerable<string> CategoryNames
        {
            get => this.categoryNames;
            set
            {
                // The same list is cleared and refilled, so a reference obtained earlier from the
                // getter sees the new names.
                this.categoryNames.Clear();
                this.categoryNames.AddRange(value);
                this.OnPropertyChanged(() => this.CategoryNames);
            }
        }

        public string CategoriesByNameFull => JoinNames(int.MaxValue, this.categoryNames);

        /// <summary>
        /// Example: the names A, B, C and D give "A, B, C ..."; three or fewer names are joined
        /// without the ellipsis.
        /// </summary>
        public string CategoriesByNameShortened => JoinNames(3, this.categoryNames);

        public IEnumerable<SyncMulticastMessagingGroupIncompleteOrBadCategory> IncompleteOrBadCategories
        {
            get => this.incompleteOrBadCategories;
            set
            {
                // The ObservableCollection is refilled in place, then the summary flags are raised
                // because they depend on its entries.
                this.incompleteOrBadCategories.Clear();
                this.incompleteOrBadCategories.AddRange(value);
                this.OnPropertyChanged(() => this.IncompleteOrBadCategories);
                this.RaiseIncompleteOrBadCategoriesChanged();
            }
        }

        public bool HasIncompleteOrBadCategories => this.IncompleteOrBadCategories.Any(item => item.IsIncompleteOrBad);

        /// <summary>
        /// False for an empty collection, so a group is reported as fixed only if it has at least
        /// one entry and none is still incomplete or bad.
        /// </summary>
        public bool HasOnlyFixedCategories => this.IncompleteOrBadCategories.Any() &&
                                              this.IncompleteOrBadCategories.All(item => !item.IsIncompleteOrBad);

        public void RaiseIncompleteOrBadCategoriesChanged()
        {
            this.OnPropertyChanged(() => this.HasIncompleteOrBadCategories);
            this.OnPropertyChanged(() => this.HasOnlyFixedCategories);
        }

        private static string JoinNames(int max, List<string> listOfNames)
        {
            var sb = new StringBuilder();
            // A null list yields an empty string; an empty list skips the loop and also yields an
            // empty string.
            if (listOfNames == null)
            {
                return string.Empty;
            }

            for (var i = 0; i < listOfNames.Count; i++)
            {
                // Reaching index max means more than max names exist, so " ..." is appended once
                // and the rest are dropped; with int.MaxValue the index never gets that far.
                if (i == max)
                {
                    sb.Append(" ...");
                    break;
                }

                sb.Append($"{(sb.Length == 0 ? string.Empty : ", ")}{listOfNames[i]}");
            }

            return sb.ToString();

        }
    }
}
