/*
 * Loads the current site's users for a repository. FetchAll pages through the user search in
 * batches and reports each batch both as a facade event and to the caller's progress handler.
 * FetchOne and FetchSome look users up by id, skipping ids the server does not return. Copy and
 * GetId let the repository update existing models in place and key them by user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// This class provides data access for <see cref="UserModel"/> objects of the current site.
    /// </summary>
    public class UserAccessor : IModelAccessorExtended<UserModel>
    {
        private readonly IUniteFacade facade;

        public UserAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(UserModel from, UserModel to)
        {
            // Maps into the existing instance, so objects that hold the target model keep the same
            // reference. The AutoMapper configuration must contain a UserModel to UserModel map.
            AutoMapper.Mapper.Map<UserModel, UserModel>(from, to);
        }

        /// <summary>
        /// Fetch all users of the current site in batches of 500, reporting progress per batch.
        /// </summary>
        public virtual async Task<FetchDataResult<UserModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            // The search starts at index 0 and asks for 500 users per call.
            var ss = new SearchStateModel { Index = 0, BatchCount = 500 };
            // Images are left out of the search results (EverythingButImage).
            var filters = new[]
            {
                new UserSearchFilterModel
                {
                    ServerEndpoint = facade.CurrentSite.ServerEndpoint,
                    Converter = UserSearchFilterDataContract.ConverterKind.EverythingButImage
                }
            };

            var items = new List<UserModel>();
            do
            {
                // The message names the requested range; the first call reads "batch: 0 - 500".
                facade.InvokeDataAccessUpdated(facade, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Loading users (batch: {ss.Index} - {ss.Index + ss.BatchCount})"));
                var result = await UserFacade.Instance.SearchUsers(string.Empty, ss, filters);
                // The loop stops on the Index and TotalCount that the server returns. If Index
                // grows by 500 per call, 1200 users take three calls, at 0, 500 and 1000. Being a
                // do-while loop, it sends at least one request even when the site has no users.
                ss = result.Item2;
                items.AddRange(result.Item1);
                // Passes the size of this batch, the running total and the server's total, so the
                // handler can show 500 of 1200 and then 1000 of 1200.
                progressHandler?.Invoke(new DataAccessProgressEventArgs("FetchAll", result.Item1.Count(), items.Count, ss.TotalCount));
            }
            while (ss.Index < ss.TotalCount);

            return new FetchDataResult<UserModel>(items);
        }

        public virtual async Task<FetchDataResult<UserModel>> FetchOne(object id)
        {
            // id must be a boxed int; any other type throws InvalidCastException. A missing user
            // gives an empty result rather than an error.
            var user = await UserFacade.Instance.GetUserIfExists((int)id, facade.CurrentSite.ServerEndpoint);
            return new FetchDataResult<UserModel>(user == null ? Seq.None<UserModel>() : Seq.One(user));
        }

        public virtual async Task<FetchDataResult<UserModel>> FetchSome(params object[] forIds)
        {
            // All lookups run at once. Users that are not found come back null and are dropped, so
            // the result can be shorter than forIds.
            var users = await Task.WhenAll(forIds.Select(id => UserFacade.Instance.GetUserIfExists((int)id, facade.CurrentSite.ServerEndpoint)));
            return new FetchDataResult<UserModel>(users.Where(user => user != null).ToList());
        }

        /// <summary>
        /// The int id is returned boxed as object.
        /// </summary>
        public virtual object GetId(UserModel item) => item.Id;
    }
}
