namespace Ascom.Unite.Assign.Data
{
    using Ascom.Unite.Assign.Data.Repositories;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Base implementation of a repository.
    /// </summary>
    /// <typeparam name="T">Kind of repository Model</typeparam>
    public class Repository<T> where T : class
    {
        /// <summary>
        /// The <see cref="IUniteFacade"/> used to access the Unite backend.
        /// </summary>
        protected readonly IUniteFacade UniteFacade;

        /// <summary>
        /// The <see cref="IModelAccessor{T}"/> used to access the underlying data.
        /// </summary>
        protected readonly IModelAccessor<T> Accessor;

        /// <summary>
        /// The index to the repository data.
        /// </summary>
        public readonly Dictionary<object, T> Index;

        /// <summary>
        /// A <see cref="SemaphoreSlim"/> used to synchronize access to the <see cref="Refresh(System.Action{DataAccessProgressEventArgs},object[])"/> method.
        /// </summary>
        protected readonly SemaphoreSlim RefreshLock = new SemaphoreSlim(1);

        /// <summary>
        /// A <see cref="SemaphoreSlim"/> used to synchronize access to the <see cref="GetAll"/> and <see cref="Find"/> methods.
        /// </summary>
        protected readonly SemaphoreSlim GetLock = new SemaphoreSlim(1);

        /// <summary>
        /// Initializes a new instance of the <see cref="Repository{T}"/> class.
        /// </summary>
        /// <param name="facade">The Unite backend.</param>
        /// <param name="accessor">An accessor to the repository's data.</param>
        public Repository(
            IUniteFacade facade,
            IModelAccessor<T> accessor)
        {
            this.UniteFacade = facade;
            this.Accessor = accessor;
            this.Models = new ObservableCollection<T>();
            this.Index = new Dictionary<object, T>();
        }

        /// <summary>
        /// Gets the <see cref="IModelAccessor{T}"/> used to access the underlying data.
        /// </summary>
        /// <value>
        /// The <see cref="IModelAccessor{T}"/> used to access the underlying data.
        /// </value>
        public IModelAccessor<T> ModelAccessor => this.Accessor;

        /// <summary>
        /// Called when the repository has refreshed its data and triggers a <see cref="RepositoryRefreshEventArgs{T}"/> event.
        /// </summary>
        public event EventHandler<RepositoryRefreshEventArgs<T>> Refreshed;

        /// <summary>
        /// Initializes the repository
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Refreshes a specified set of data from the underlying data source asynchronously.
        /// </summary>
        /// <param name="ids">A list of Ids to refresh.</param>
        /// <returns>
        /// A <see cref="Task"/> to wait on the refresh operation to complete.
        /// </returns>
        /// <remarks>
        /// The refresh operation may fail on the first step or catastrophically if the underlying source is unavailable or not communicating.
        /// A refresh event is triggered.
        /// </remarks>
        public async Task<IEnumerable<T>> RefreshSomeWithRefreshEvent(params object[] ids)
        {
            return await this.Refresh(ids, null, true, null, false);
        }

        /// <summary>
        /// Refreshes a specified set of data from the underlying data source asynchronously.
        /// </summary>
        /// <param name="ids">A list of Ids to refresh.</param>
        /// <returns>
        /// A <see cref="Task"/> to wait on the refresh operation to complete.
        /// </returns>
        /// <remarks>
        /// The refresh operation may fail on the first step or catastrophically if the underlying source is unavailable or not communicating.
        /// No refresh event is triggered.
        /// </remarks>
        public async Task<IEnumerable<T>> RefreshSomeWithoutRefreshEvent(params object[] ids)
        {
            return await this.Refresh(ids, null, false, null, false);
        }

        /// <summary>
        /// Refreshes the repository's data from the underlying data source asynchronously.
        /// </summary>
        /// <param name="progressHandler">
        /// An <see cref="Action{T}"/> to be called by the underlying repository implementation when reporting refresh progress.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> to wait on the refresh operation to complete.
        /// </returns>
        /// <remarks>
        /// The refresh operation may fail on the first step or catastrophically if the underlying source is unavailable or not communicating.
        /// A refresh event is triggered.
        /// </remarks>
        public async Task<IEnumerable<T>> Refresh(Action<DataAccessProgressEventArgs> progressHandler, params object[] ids)
        {
            return await this.Refresh(ids, progressHandler, true, null, false);
        }

        /// <summary>
        /// Refreshes the repository's data from the underlying data source asynchronously.
        /// </summary>
        /// <returns>
        /// A <see cref="Task"/> to wait on the refresh operation to complete.
        /// </returns>
        /// <remarks>
        /// The refresh operation may fail on the first step or catastrophically if the underlying source is unavailable or not communicating.
        /// A refresh event is triggered.
        /// </remarks>
        public async Task<IEnumerable<T>> Refresh(params object[] ids)
        {
            return await this.Refresh(ids, null);
        }

        /// <summary>
        /// Deletes the repository's data from the underlying data source asynchronously.
        /// </summary>
        /// <returns>
        /// A <see cref="Task"/> to wait on the refresh operation to complete.
        /// </returns>
        /// <remarks>
        /// The delete operation may fail on the first step or catastrophically if the underlying source is unavailable or not communicating.
        /// A refresh event is triggered.
        /// </remarks>
        public async Task<IEnumerable<T>> Deleted(params object[] ids)
        {
            return await this.Refresh(ids, null, true, null, true);
        }

        /// <summary>
        /// Refreshes the repository's data from the underlying data source asynchronously.
        /// </summary>
        /// <param name="updateComparer">
        /// A <see cref="IEqualityComparer{T}"/> used to determine if a model is qualified as 'updated'. 
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> to wait on the refresh operation to complete.
        /// </returns>
        /// <remarks>
        /// Models that are different between the data source and repository are qualified as 'updated' only if the <paramref name="updateComparer"/> reports them as different.
        /// The refresh operation may fail on the first step or catastrophically if the underlying source is unavailable or not communicating.
        /// A refresh event is triggered.
        /// </remarks>
        public async Task<IEnumerable<T>> Refresh(IEqualityComparer<T> updateComparer, params object[] ids)
        {
            return await this.Refresh(ids, null, true, updateComparer);
        }

        /// <summary>
        /// Refreshes the repository's data from the underlying data source asynchronously.
        /// </summary>
        /// <param name="ids">A list of Ids to refresh.</param>
        /// <param name="progressHandler">
        /// A <see cref="Action{T}"/> to be called by the underlying repository implementation when reporting refresh progress.
        /// </param>
        /// <param name="triggerRefreshed">True to trigger the refresh event, false to suppress it.</param>
        /// <param name="updateComparer">A <see cref="IEqualityComparer{T}"/> used to determine if a model is qualified as 'updated'. </param>
        /// <param name="deleted">if true the entity is will be removed after refresh.</param>
        /// <returns>
        /// A <see cref="Task"/> to wait on the refresh operation to complete.
        /// </returns>
        /// <remarks>
        /// Models that are different between the data source and repository are qualified as 'updated' only if the <paramref name="updateComparer"/> reports them as different.
        /// The refresh operation may fail on the first step or catastrophically if the underlying source is unavailable or not communicating.
        /// A refresh event is triggered.
        /// </remarks>
        protected async Task<IEnumerable<T>> Refresh(
            object[] ids,
            Action<DataAccessProgressEventArgs> progressHandler,
            bool triggerRefreshed = true,
            IEqualityComparer<T> updateComparer = null,
            bool deleted = false)
        {
            // With no ids every cached model is compared, so anything missing from the fetch is
            // removed from the cache.
            Predicate<T> selector = delegate { return true; };
            if (ids.Any())
            {
                // Only cached models whose id is in the list are compared, so a partial fetch
                // never removes models outside the list.
                selector = model => ids.Contains(this.Accessor.GetId(model));
            }

            // Refreshes run one at a time; WaitUntilRefreshed relies on this same lock.
            await this.RefreshLock.WaitAsync();

            try
            {
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"load {typeof(T)}"));
                FetchDataResult<T> fetchResult;
                if (ids.Length == 0)
                {
                    // Only a refresh with no ids reads everything and, on success, marks the
                    // repository as loaded.
                    fetchResult = await this.Accessor.FetchAll(progressHandler);
                }
                else
                {
                    if (this.Accessor is IModelAccessorExtended<T> extensionAccessor)
                    {
                        if (deleted)
                        {
                            // For a delete nothing is fetched; an empty result makes every cached
                            // model matching the ids come out as removed.
                            fetchResult = new FetchDataResult<T>(Enumerable.Empty<T>());
                        }
                        else if (ids.Length == 1)
                        {
                            var singleId = ids.Single();
                            fetchResult = await extensionAccessor.FetchOne(singleId);
                        }
                        else
                        {
                            fetchResult = await extensionAccessor.FetchSome(ids);
                        }
                    }
                    else
                    {
                        // Refreshing by id needs an accessor that implements
                        // IModelAccessorExtended; otherwise the call fails here, inside the try,
                        // so IsLoaded is cleared and a failure is reported.
                        throw new ArgumentException("Attempt to call Repository.Refresh with ids parameter but this is not supported for this repository. " +
                                                    "The accessor for this repository should Implement the IModelAccessorExtended interface");
                    }
                }

                var currentModels = fetchResult.Items.ToArray();

                var args = this.UpdateCache(currentModels, selector, updateComparer);
                this.OnFetchStatusChanged(fetchResult.Status);
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"load {typeof(T)}"));

                T[] result;
                // Models is locked while copied so the returned snapshot cannot see a concurrent
                // UpdateCache half done.
                lock (this.Models)
                {
                    result = this.Models.ToArray();
                }

                if (ids.Length == 0)
                {
                    this.IsLoaded = true;
                }

                if (triggerRefreshed)
                {
                    // The event is raised after the lock-protected copy but still inside
                    // RefreshLock, so handlers that wait for a refresh will deadlock.
                    this.Refreshed?.Invoke(this, args);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including a partial refresh, clears IsLoaded so the next GetAll or
                // Find reloads everything.
                this.IsLoaded = false;
                this.UniteFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, $"Could not load {typeof(T)}", ex));
                throw;
            }
            finally
            {
                this.RefreshLock.Release();
            }
        }

        /// <summary>
        /// Gets the models asynchronously.
        /// </summary>
        /// <param name="progressHandler">An <see cref="Action{T}"/> to be called by the underlying repository implementation when reporting refresh progress.</param>
        /// <returns>A <see cref="Task"/> to wait on the operation to complete.</returns>
        public async Task<IEnumerable<T>> GetAll(Action<DataAccessProgressEventArgs> progressHandler = null)
        {
            // GetLock keeps concurrent first callers from each starting a full load; the first one
            // loads and the rest see IsLoaded.
            await this.GetLock.WaitAsync();
            try
            {
                if (!this.IsLoaded)
                {
                    await this.Refresh(progressHandler);
                }

                T[] result;
                lock (this.Models)
                {
                    result = this.Models.ToArray();
                }

                return result;
            }
            finally
            {
                this.GetLock.Release();
            }
        }

        /// <summary>
        /// Finds a Model asynchronously using its id, or null if not found.
        /// </summary>
        /// <param name="id">The id of the Model.</param>
        /// <param name="progressHandler">An <see cref="Action{T}"/> to be called by the underlying repository implementation when reporting refresh progress.</param>
        /// <returns>A <see cref="Task{T}"/> to wait on the operation to complete. The result is the found model or or null.</returns>
        public async Task<T> Find(object id, Action<DataAccessProgressEventArgs> progressHandler = null)
        {
            await this.GetLock.WaitAsync();
            try
            {
                if (!this.IsLoaded)
                {
                    await this.Refresh(progressHandler);
                }

                T result;
                // Index is read under the Models lock, the same lock under which UpdateCache
                // changes it.
                lock (this.Models)
                {
                    this.Index.TryGetValue(id, out result);
                }

                return result;
            }
            finally
            {
                this.GetLock.Release();
            }
        }

        /// <summary>
        /// Clears all cached data from the repository.
        /// </summary>
        public void Clear()
        {
            // IsLoaded is cleared first so a caller racing with Clear reloads instead of trusting
            // an emptied cache.
            this.IsLoaded = false;
            lock (this.Models)
            {
                this.Models.Clear();
                this.Index.Clear();
            }
        }

        /// <summary>
        /// Update the cached information.
    	/// Find any cached item that matches on the id of the items in the currentModels list, and remove it if it no longer exists or update it if it has been changed.
        /// Add any item from the currentModels as a new item to the cache if it was not found in the cache.
        /// </summary>
        /// <param name="currentModels">All the items of this kind that currently exists.</param>
        /// <param name="forMatching">A Predicate to match which models to match</param>
        /// <param name="updateComparer">
        /// A IEqualityComparer&lt;<see cref="T"/>&gt; used to determine if a model is qualified as 'updated'. 
        /// </param>
        /// <returns></returns>
        public virtual RepositoryRefreshEventArgs<T> UpdateCache(IReadOnlyList<T> currentModels, Predicate<T> forMatching, IEqualityComparer<T> updateComparer = null)
        {
            lock (this.Models)
            {
                // Only cached models accepted by the predicate take part, so models outside it are
                // never removed or updated.
                var cachedModels = this.Models.Where(model => forMatching(model)).ToList();

                // Find all models the server reports that are not yet in the cache
                var updatedAndRemoved = currentModels.Except(cachedModels, Equality.WithId<T, object>(this.Accessor.GetId)).ToList();

                // Find all models currently in cache is No longer there in the server 
                var removed = cachedModels.Except(currentModels, Equality.WithId<T, object>(this.Accessor.GetId)).ToList();

                // Find all the models that has been updated (all equal models ids in result and cache but different data)
                if (updateComparer == null)
                {
                    // Assume everything is an update
                    updateComparer = Equality.With<T>((x, y) => false);
                }

                // Models present both in the fetch and in the cache count as updated only when
                // updateComparer says they differ; with no comparer every such model counts. For
                // example, cache {1,2}, fetch {2,3}: 3 is added, 1 removed, 2 updated.
                var updatedBecauseOfChanges = currentModels.Except(updatedAndRemoved, Equality.WithId<T, object>(this.Accessor.GetId))
                    .Except(removed, Equality.WithId<T, object>(this.Accessor.GetId))
                    .Except(cachedModels, updateComparer).ToList();

                // Remove items that no longer exist
                removed.ForEach(item =>
                {
                    // The cached instance is looked up by id because the removed list may hold a
                    // different object with the same id.
                    var itemX = this.Models.FirstOrDefault(model => object.Equals(this.Accessor.GetId(model), this.Accessor.GetId(item)));
                    if (itemX != null)
                    {
                        this.Models.Remove(itemX);
                        this.Index.Remove(this.Accessor.GetId(itemX));
                    }
                });

                updatedBecauseOfChanges.ForEach(item =>
                {
                    // The server data is copied into the existing cached instance so that bindings
                    // on that object see the change; First assumes the id is still cached.
                    var itemX = this.Models.First(m => object.Equals(this.Accessor.GetId(m), this.Accessor.GetId(item)));
                    this.Accessor.Copy(item, itemX);
                });

                updatedAndRemoved.ForEach(item =>
                {
                    this.Models.Add(item);
                    // Dictionary.Add throws if the id is already indexed, which would leave Models
                    // and Index out of step.
                    this.Index.Add(this.Accessor.GetId(item), item);
                });

                return new RepositoryRefreshEventArgs<T>(updatedAndRemoved, updatedBecauseOfChanges, removed);
            }
        }

        /// <summary>
        /// Update the cached information.
        /// Find any cached item that matches on the id of the items in the currentModels list, and remove it if it no longer exists or update it if it has been Changed.
        /// Add any item from the currentModels as a new item to the cache if it was not found in the cache.
        /// </summary>
        /// <param name="currentModels">All the items of this kind that currently exists.</param>
        /// <param name="cachedModels">All the items of this kind that currently is cached in the repository.</param>
        /// <param name="triggerRefreshed">True to trigger the refresh event, false to suppress it.</param>
        public virtual void UpdateCacheWithMultipleModels(IReadOnlyList<T> currentModels, IReadOnlyList<T> cachedModels, bool triggerRefreshed)
        {
            // Unlike UpdateCache, the cached side is supplied by the caller, every shared id
            // counts as updated, and Index is kept in step with Models.
            lock (this.Models)
            {
                var added = currentModels.Except(cachedModels, Equality.WithId<T, object>(this.Accessor.GetId)).ToList();
                var removed = cachedModels.Except(currentModels, Equality.WithId<T, object>(this.Accessor.GetId)).ToList();
                var updated = currentModels.Except(added, Equality.WithId<T, object>(this.Accessor.GetId))
                    .Except(removed, Equality.WithId<T, object>(this.Accessor.GetId)).ToList();

                removed.ForEach(item =>
                {
                    var itemX = this.Models.FirstOrDefault(model => object.Equals(this.Accessor.GetId(model), this.Accessor.GetId(item)));
                    if (itemX != null)
                    {
                        this.Models.Remove(itemX);
                        this.Index.Remove(this.Accessor.GetId(itemX));
                    }
                });

                updated.ForEach(item =>
                {
                    var itemX = this.Models.First(m => object.Equals(this.Accessor.GetId(m), this.Accessor.GetId(item)));
                    this.Accessor.Copy(item, itemX);
                });

                added.ForEach(item =>
                {
                    this.Models.Add(item);
                    this.Index[this.Accessor.GetId(item)] = item;
                });

                if (triggerRefreshed)
                {
                    this.Refreshed?.Invoke(this, new RepositoryRefreshEventArgs<T>(added, updated, removed));
                }
            }
        }

        /// <summary>
        /// Updates the cache.
        /// </summary>
        /// <param name="newModel">The new model.</param>
        public virtual void UpdateCacheForModel(T newModel)
        {
            // Only a cached model with the same id is compared, so this adds or updates one model
            // and never removes others.
            this.UpdateCache(new[] { newModel }, model => object.Equals(this.Accessor.GetId(model), this.Accessor.GetId(newModel)));
        }

        /// <summary>
        /// Gets a value indicating whether the repository has been loaded.
        /// </summary>
        /// <value>
        /// True if the repository has been loaded.
        /// </value>
        public bool IsLoaded
        {
            get;
            protected set;
        }

        /// <summary>
        /// Awaits refresh operations to complete.
        /// </summary>
        /// <returns>A <see cref="Task"/> to wait for refresh to complete.</returns>
        public async Task WaitUntilRefreshed()
        {
            // Acquiring and releasing at once returns after any refresh in progress ends, without
            // blocking later refreshes.
            await this.RefreshLock.WaitAsync();
            this.RefreshLock.Release();
        }

        /// <summary>
        /// The models accessible by the repository.
        /// </summary>
        public readonly ObservableCollection<T> Models;

        /// <summary>
        /// Called after a fetch operation changes the fetch status.
        /// </summary>
        /// <param name="status">The status.</param>
        protected virtual void OnFetchStatusChanged(object status)
        {
        }

        /// <summary>
        /// Validate the state of the cache. Should not run in production.
        /// </summary>
        [Conditional("DEBUG")]
        protected void ValidateState()
        {
        }
    }
}
