/*
 * Collects every item from calls that return one page at a time. Each RetrieveAll overload fits
 * one delegate shape and fills the arguments that are not about paging with fixed values: the
 * caller's id, an empty pattern, false or 0. Each overload then loops, passing the Index and
 * BatchCount of the previous reply into the next call and appending that page's Result. It stops
 * once the returned Index is no longer below TotalCount. If the replies for TotalCount 250 report
 * Index 100, 200 and then 300, three calls are made.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Services.DataContracts.Helpers
{
    public static class PaginatedResultHelper
    {
        /// <summary>
        /// Because of these optional parameters, RetrieveAll can invoke this delegate with only
        /// pattern, index and batchCount, which leaves filters and organizationIds null.
        /// </summary>
        public delegate T PaginatedUserSearchMethod<out T>(
            string pattern,
            int index = 0,
            int batchCount = 10,
            IEnumerable<UserSearchFilterDataContract> filters = null,
            IEnumerable<int> organizationIds = null
        );

        public delegate T PaginatedMethodWithSite<out T>(
            int siteId,
            int index,
            int batchCount
        );

        public delegate T PaginatedSyncUserSearchMethod<out T>(
            int siteId,
            string pattern,
            int index,
            int batchCount,
            int moduleCategoryIdFilter
        );

        public delegate T PaginatedSyncGroupSearchMethod<out T>(
            int siteId,
            string pattern,
            int index,
            int batchCount
        );

        /// <summary>
        /// RetrieveAll always passes false for exludeImported.
        /// </summary>
        public delegate T PaginatedSyncGroupSearchMethodEx<out T>(
            int siteId,
            string pattern,
            int index,
            int batchCount,
            bool exludeImported
        );

        public delegate T PaginatedMethodWithServerEndpoint<out T>(
            ServerEndpointDataContract endpoint,
            int index,
            int batchCount
        );

        public delegate T PaginatedModuleSearchMethod<out T>(
            int moduleId,
            MessagingGroupSendKindDataContract messagingGroupSendKind,
            int index,
            int batchCount
        );

        /// <summary>
        /// Fetches every page for one site id.
        /// </summary>
        public static List<T> RetrieveAll<T>(
            int id,
            PaginatedMethodWithSite<PaginatedResultDataContract<T>> paginatedMethodWithSite
        )
        {
            // This is only the seed for the first request, at index 0 with pages of 100. After the
            // first call the variable holds the callee's reply instead, so a BatchCount changed by
            // the callee is used for later requests.
            var paginatedResult = new PaginatedResultDataContract<T>
            {
                BatchCount = 100,
                Index = 0,
            };

            var members = new List<T>();

            // Being a do-while, the loop makes at least one call even when TotalCount is 0.
            do
            {
                // The next request reads Index from the previous reply, so the loop ends only if
                // the callee advances Index until it reaches TotalCount.
                paginatedResult = paginatedMethodWithSite.Invoke(id, paginatedResult.Index, paginatedResult.BatchCount);
                // A null Result makes AddRange throw ArgumentNullException.
                members.AddRange(paginatedResult.Result);
            } while (paginatedResult.Index < paginatedResult.TotalCount);
            return members;
        }

        /// <summary>
        /// Searches groups with an empty pattern and passes false for exludeImported on every call.
        /// </summary>
        public static List<T> RetrieveAll<T>(
            int id,
            PaginatedSyncGroupSearchMethodEx<PaginatedResultDataContract<T>> paginatedMethod
        )
        {
            var paginatedResult = new PaginatedResultDataContract<T>
            {
                BatchCount = 100,
                Index = 0,
            };

            var groups = new List<T>();
            do
            {
                paginatedResult = paginatedMethod.Invoke(id, string.Empty, paginatedResult.Index, paginatedResult.BatchCount, false);
                groups.AddRange(paginatedResult.Result);
            } while (paginatedResult.Index < paginatedResult.TotalCount);
            return groups;
        }

        /// <summary>
        /// Runs the same loop for group searches, using an empty pattern.
        /// </summary>
        public static List<T> RetrieveAll<T>(
            int id,
            PaginatedSyncGroupSearchMethod<PaginatedResultDataContract<T>> paginatedMethod
        )
        {
            var paginatedResult = new PaginatedResultDataContract<T>
            {
                BatchCount = 100,
                Index = 0,
            };

            var groups = new List<T>();
            do
            {
                paginatedResult = paginatedMethod.Invoke(id, string.Empty, paginatedResult.Index, paginatedResult.BatchCount);
                groups.AddRange(paginatedResult.Result);
            } while (paginatedResult.Index < paginatedResult.TotalCount);
            return groups;
        }

        /// <summary>
        /// Searches users with an empty pattern and passes 0 as moduleCategoryIdFilter.
        /// </summary>
        public static List<T> RetrieveAll<T>(
            int id,
            PaginatedSyncUserSearchMethod<PaginatedResultDataContract<T>> paginatedMethod
        )
        {
            var paginatedResult = new PaginatedResultDataContract<T>
            {
                BatchCount = 100,
                Index = 0,
            };

            var members = new List<T>();

            do
            {
                paginatedResult = paginatedMethod.Invoke(id, string.Empty, paginatedResult.Index, paginatedResult.BatchCount, 0);
                members.AddRange(paginatedResult.Result);
            } while (paginatedResult.Index < paginatedResult.TotalCount);
            return members;
        }

        /// <summary>
        /// Pages by a server endpoint instead of a numeric id, passing the same endpoint object on
        /// every call.
        /// </summary>
        public static List<T> RetrieveAll<T>(
            ServerEndpointDataContract serverEndpoint,
            PaginatedMethodWithServerEndpoint<PaginatedResultDataContract<T>> paginatedMethodWithServerEndpoint
        )
        {
            var paginatedResult = new PaginatedResultDataContract<T>
            {
                BatchCount = 100,
                Index = 0,
            };

            var members = new List<T>();

            do
            {
                paginatedResult = paginatedMethodWithServerEndpoint.Invoke(serverEndpoint, paginatedResult.Index, paginatedResult.BatchCount);
                members.AddRange(paginatedResult.Result);
            } while (paginatedResult.Index < paginatedResult.TotalCount);
            return members;
        }

        /// <summary>
        /// Searches users with an empty pattern, and filters and organizationIds take the
        /// delegate's null defaults.
        /// </summary>
        public static List<T> RetrieveAll<T>(
            PaginatedUserSearchMethod<PaginatedResultDataContract<T>> paginatedMethod
        )
        {
            var paginatedResult = new PaginatedResultDataContract<T>
            {
                BatchCount = 100,
                Index = 0,
            };

            var allResult = new List<T>();

            do
            {
                paginatedResult = paginatedMethod.Invoke(string.Empty, paginatedResult.Index, paginatedResult.BatchCount);
                allResult.AddRange(paginatedResult.Result);
            } while (paginatedResult.Index < paginatedResult.TotalCount);

            return allResult;
        }

        /// <summary>
        /// Pages through the groups of one module and send kind, passing both values unchanged on
        /// each call.
        /// </summary>
        public static List<T> RetrieveAll<T>(
            int moduleId,
            MessagingGroupSendKindDataContract messagingGroupSendKind,
            PaginatedModuleSearchMethod<PaginatedResultDataContract<T>> paginatedMethod
        )
        {
            var paginatedResult = new PaginatedResultDataContract<T>
            {
                BatchCount = 100,
                Index = 0,
            };

            var allResult = new List<T>();

            do
            {
                paginatedResult = paginatedMethod.Invoke(moduleId, messagingGroupSendKind, paginatedResult.Index, paginatedResult.BatchCount);
                allResult.AddRange(paginatedResult.Result);
            } while (paginatedResult.Index < paginatedResult.TotalCount);

            return allResult;
        }
    }
}
