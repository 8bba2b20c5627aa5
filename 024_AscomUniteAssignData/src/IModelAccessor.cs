using System;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// Fetches the models of one repository and tells their ids.
    /// </summary>
    public interface IModelAccessor<T>
    {
        object GetId(T item);

        void Copy(T from, T to);

        Task<FetchDataResult<T>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler);
    }
}
