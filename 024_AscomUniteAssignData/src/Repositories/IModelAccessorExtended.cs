using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ascom.Unite.Assign.Data.Repositories
{
    /// <summary>
    /// An accessor that can also fetch single models, which lets a repository refresh some ids only.
    /// </summary>
    public interface IModelAccessorExtended<T> : IModelAccessor<T>
    {
        Task<FetchDataResult<T>> FetchOne(object id);

        Task<FetchDataResult<T>> FetchSome(params object[] forIds);
    }

    /// <summary>
    /// The fetched models and an optional status handed to the repository's OnFetchStatusChanged.
    /// </summary>
    public class FetchDataResult<T>
    {
        public FetchDataResult(IEnumerable<T> items, object status = null)
        {
            Items = items;
            Status = status;
        }

        public IEnumerable<T> Items { get; }

        public object Status { get; }
    }
}
