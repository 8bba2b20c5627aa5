using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.DataCache.Caches;

namespace Ascom.Unite.Presentation.DataCache
{
    /// <summary>
    /// Fetches the models of one cache and tells their ids.
    /// </summary>
    public interface IModelAccessor<T>
    {
        object GetId(T item);

        void Copy(T from, T to);

        Task<FetchDataResult<T>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler);
    }

    /// <summary>
    /// An accessor that can also fetch single models, which lets a cache refresh some ids only.
    /// </summary>
    public interface IModelAccessorExtended<T> : IModelAccessor<T>
    {
        Task<FetchDataResult<T>> FetchOne(object id);

        Task<FetchDataResult<T>> FetchSome(params object[] forIds);
    }

    /// <summary>
    /// An accessor that resolves references of a fetched model through the cache index.
    /// </summary>
    public interface IModelAccessorExtraExtended<T> : IModelAccessorExtended<T>
    {
        void PostFetchProcess(T model, Dictionary<object, T> index);
    }

    public enum DataAccessEventKind
    {
        AccessStarted,
        AccessCompleted,
        AccessFailed
    }
}
