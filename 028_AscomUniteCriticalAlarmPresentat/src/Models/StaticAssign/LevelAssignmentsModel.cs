/*
 * Keeps the call ids assigned to one escalation level of a location, typed by the user as free
 * text, and saves them through an IDoAssignmentUpdates owner. Edits to TextList are split, checked
 * with IsValidUniteCallId and compared with the current CallIds. When the set changes, the numbers
 * are resolved to users on the selected site before saving. When the set does not change, only the
 * validation errors are updated and the text is rewritten in normal form. Errors are reported on
 * TextList and passed to the owner's Master through ModelsChange.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using System.Threading.Tasks;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign
{
    /// <summary>
    /// Instances made with the level-only constructor have no updater, and the IsOutOfRange guards
    /// in TextList and SetCallIds keep them from reaching any updater call.
    /// </summary>
    public class LevelAssignmentsModel : ValidationObject
    {
        private readonly IDoAssignmentUpdates updater;
        private int level;
        private string textList;
        private bool isOutOfRange;

        public LevelAssignmentsModel(IDoAssignmentUpdates updater, int level)
        {
            this.updater = updater;
            this.level = level;

            this.CallIds = new List<string>();
            this.IsOutOfRange = false;
        }

        public LevelAssignmentsModel(int level)
        {
            this.updater = null;
            this.level = level;

            this.CallIds = new List<string>();
            // Placeholder for a level the location's events do not reach: it shows "--" and
            // ignores edits.
            this.IsOutOfRange = true;
            this.textList = "--";
        }

        public int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
                this.OnPropertyChanged(() => this.Level);
            }
        }

        public List<string> CallIds { get; private set; }

        public string TextList
        {
            get
            {
                return this.textList;
            }
            set
            {
                // Some client logic made text read-only while assignments processing (not allowed to edit).
                if (this.IsOutOfRange)
                {
                    return;
                }

                if (this.textList != value)
                {
                    this.textList = value;
                    this.ParseValidateAndUpdateNumbers(value);
                    this.OnPropertyChanged(() => this.TextList);
                }
            }
        }

        public IEnumerable<string> Numbers
        {
            get
            {
                // Duplicates can enter CallIds through SetCallIds, so comparisons use this
                // distinct view.
                return this.CallIds.Distinct();
            }
        }

        public bool IsOutOfRange
        {
            get
            {
                return this.isOutOfRange;
            }
            set
            {
                this.isOutOfRange = value;
                OnPropertyChanged(() => this.IsOutOfRange);
            }
        }

        /// <summary>
        /// When updateTextList is true, the text is rebuilt as "a, b" and parsed again only if it
        /// changed. That second parse finds the same set, so it goes no further than rescheduling
        /// the same normalisation, and the loop stops once the text is stable.
        /// </summary>
        public void SetCallIds(List<string> callIds, bool updateTextList = false)
        {
            if (!this.IsOutOfRange)
            {
                this.CallIds.Clear();
                this.CallIds.AddRange(callIds);
                if (updateTextList)
                {
                    var oldTexList = this.textList;
                    this.textList = string.Join(", ", callIds);
                    this.OnPropertyChanged(() => this.TextList);
                    if (oldTexList != this.textList)
                    {
                        this.ParseValidateAndUpdateNumbers(this.textList);
                    }
                }
            }
        }

        private void ParseValidateAndUpdateNumbers(string numbersList)
        {
            // Commas, semicolons and spaces all separate numbers, and empty pieces are dropped, so
            // "1,, 2" yields two numbers.
            var numbers = numbersList.Split(new char[] { ',', ';', ' ' },
                StringSplitOptions.RemoveEmptyEntries);

            var invalidNumbers = numbers.Where(num => !num.IsValidUniteCallId()).ToList();

            // Make a list of only unique numbers (the duplicates froma list will be removed).
            // The validation error of duplicates is not required.
            var listNoDuplicates = numbers.Distinct();

            var validNumbers = listNoDuplicates.Except(invalidNumbers).ToList();

            // True when the text holds a valid number that is not yet in Numbers.
            bool removeNumbers = validNumbers.Any(num => this.Numbers.All(callId => callId != num));

            // True when Numbers holds a number that the text no longer has; together with the flag
            // above, this detects any change to the set.
            bool addNumbers = this.Numbers.Any(callId => validNumbers.All(num => callId != num));

            if (removeNumbers || addNumbers)
            {
                // Example: with Numbers ["5"] and the text "5 6", "6" is new, so the users are
                // looked up and saved.
                SearchAndSetNumbers(validNumbers, invalidNumbers);
            }
            else
            {
                // Unchanged set: no save. Example: "5;5" with Numbers ["5"] only reports errors
                // and is later shown as "5".
                HasErrors(invalidNumbers, null);

                // If we need to UI, we must use Dispatcher.BeginInvoke, because some UI was changed inside
                // this object.
                Dispatcher.BeginInvoke(() =>
                {
                    this.SetCallIds(validNumbers, true);
                });
            }
        }

        private void SearchAndSetNumbers(List<string> validNumbers, List<string> invalidNumbers)
        {
            // A text with no valid numbers clears the level, but only if it also holds no invalid
            // entries. The text itself is left as typed because SetCallIds is called without
            // updateTextList.
            if (!validNumbers.Any())
            {
                if (!HasErrors(invalidNumbers, null))
                {
                    this.updater.SaveAssignments(this.Level, Enumerable.Empty<UserModel>(), () =>
                    {
                        // Clears call ids in this class (level assingment model).
                        SetCallIds(new List<string>());
                        this.updater.Master.UpdateAssignedLocations();
                    });
                }
                return;
            }

            // Busy is set here and cleared in the dispatched block below, under the same key.
            this.updater.Master.Parent.BusyWaiter
                .SetBusyState("LevelAssignmentsModel.SearchAndSetNumbers", true);

            // The call id numbers are included in all other sites for a user
            // is in a remote site.
            UserFacade.Instance
               .GetUsersByCallId(
                   validNumbers,
                   this.updater.Master.Parent.SelectedSite.ServerEndpoint)
                   .ContinueWith(
               (Task<IEnumerable<UserModel>> task) =>
               {
                   var callIds = new List<string>();

                   if (!task.IsFaulted)
                   {
                       // If the lookup faulted, callIds stays empty, so every valid number counts
                       // as not found and the save that reads task.Result is not reached.
                       callIds = task.Result.Where(user => !user.CallId.IsNullOrEmpty()).Select(user => user.CallId).Distinct().ToList();
                   }

                   // Numbers with no matching user are reported together with the invalid ones.
                   var notFoundNumbers = validNumbers.Where(num => callIds.All(callid => callid != num)).ToList();

                   // If we need to UI, we must use Dispatcher.BeginInvoke, because some UI was changed inside
                   // this object.
                   Dispatcher.BeginInvoke(() =>
                   {
                       if (!HasErrors(invalidNumbers, notFoundNumbers))
                       {
                           this.updater.SaveAssignments(this.Level, task.Result, () =>
                           {
                               this.SetCallIds(callIds, true);
                               this.updater.Master.UpdateAssignedLocations();
                           });
                       }
                       else
                       {
                           RaiseErrorsChanged(nameof(this.TextList)); // Call explicitly to update changes in this object.
                       }

                       this.updater.Master.Parent.BusyWaiter
                           .SetBusyState("LevelAssignmentsModel.SearchAndSetNumbers", false);
                   });
               },
               TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Returns true when there are invalid or not-found entries. Earlier TextList errors are
        /// cleared first, so a pass without errors removes the old message.
        /// </summary>
        private bool HasErrors(IEnumerable<string> nonNumbers, IEnumerable<string> notFoundNumbers)
        {
            nonNumbers = nonNumbers ?? Enumerable.Empty<string>();
            notFoundNumbers = notFoundNumbers ?? Enumerable.Empty<string>();

            Func<bool> hasErrors = () => nonNumbers.Any() || notFoundNumbers.Any();

            this.ClearErrors(() => this.TextList);

            // Example: nonNumbers ["x"] and notFound ["9"] give "Invalid numbers: x, 9".
            var errors = string.Format("Invalid numbers: {0}",
                    string.Join(", ", nonNumbers.Concat(notFoundNumbers)));

            var condition = this.ValidateCondition(hasErrors, () => this.TextList, errors);

            this.updater.Master.ModelsChange(condition, this.updater);

            if (condition)
            {
                RaiseErrorsChanged(nameof(TextList));
            }

            return condition;
        }

    }
}
