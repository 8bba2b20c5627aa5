/*
 * Builds a localized message saying where a competence title is in use. It searches for users
 * holding the title and, if any are found, appends their names and the count of remaining holders.
 * If none are found, it queries the rounding timers that use the title and appends their reasons
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Users.Utilities
{
    public class GetTitleFeedbackHelper
    {
        public static Task<string> GetTitleInUseFeedbackString(CompetenceTitleModel title, string feedbackString)
        {
            var userSearchFilter = new UserSearchFilterModel
            {
                CompetenceTitleIds = new[] { title.Id },
                Converter = UserSearchFilterDataContract.ConverterKind.Exist,
                ServerEndpoint = title.ServerEndpoint,
            };

            string Continuation(Task<Tuple<IEnumerable<UserModel>, SearchStateModel>> ant, string feedback)
            {
                // Holders not named in the message, e.g. TotalCount 14 with 10 users returned
                // gives 4.
                var userCountWithTitle = ant.Result.Item2.TotalCount - ant.Result.Item1.Count();
                string feedbackShort;

                if (ant.Result.Item1.Any())
                {
                    var names = string.Join(", ", ant.Result.Item1.Select(user => user.FirstName + " " + user.LastName));
                    // A remainder of zero picks the "less than ten" text, otherwise the "more than
                    // ten" text; both receive the names and the remainder.
                    feedbackShort = string.Format((userCountWithTitle == 0 ? Resources.LocalizationResource.Title_TitleInformation_UsersWithTitleLessThanTen : Resources.LocalizationResource.Title_TitleInformation_UsersWithTitleMoreThanTen), names, userCountWithTitle);
                    return feedback + "\n" + feedbackShort;
                }

                // Blocks on .Result inside the continuation and casts the result, so any other
                // result type throws here.
                var queryResult = (RoundingTimerQueryResult)CommandFacade.Instance.SendQuery(new RoundingTimerQuery
                {
                    Filters = new[] { new RoundingTimerFilter { TitleIds = new[] { title.Id } } },
                }).Result;

                var roundingTimers = string.Join(", ", queryResult.RoundingTimers.Select(rt => rt.Reason));
                feedbackShort = string.Format(Resources.LocalizationResource.Title_TitleInformation_RoundingWithTitle, roundingTimers);
                return feedback + "\n" + feedbackShort;
            }

            // If the search faults, reading ant.Result in the continuation rethrows, so the
            // returned task faults.
            return UserFacade.Instance.SearchUsers(
                    string.Empty,
                    SearchStateModel.Empty(10),
                    new[]
                    {
                        userSearchFilter,
                    })
                .ContinueWith(ant => Continuation(ant, feedbackString));
        }
    }
}
