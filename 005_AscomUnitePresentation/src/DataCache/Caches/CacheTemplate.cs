using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;

namespace Ascom.Unite.Presentation.DataCache.Caches
{
    //Template class used for caching everything within Insight except from site data itself.
    public class CacheTemplate<T> where T : class
    {
        //The facade of this cache
        protected readonly ICacheFacade CacheFacade;
        //The model accessor of this cache
        protected readonly IModelAccessor<T> Accessor;
        //The locally cached models managed by the cache
        //At Insight startup the Cache is initially empty (no items in the collection).
        //Whenere some "cache user" requests some model items from the model cache and the cache is empty,
        //the cache will attempt to fetch the cache fresh from the server.
        protected readonly ObservableCollection<T> Models;
        //Lock token that protects the locally cached model list from conflicting updates
        protected readonly SemaphoreSlim RefreshLock = new SemaphoreSlim(1);
        //Lock token that is used to signal that the model list is up to date from
        //the point of view of a user that requests either all or single model items
        protected readonly SemaphoreSlim GetLock = new SemaphoreSlim(1);
        //The index associated with Models
        protected readonly Dictionary<object, T> Index;
        //A flag which indicate whether a refresh has been requested when the site was not set
        protected bool refreshAttemptedWithoutSite = false;
        /// <summary>
        /// The facade subscription lives as long as the facade, so this cache is kept alive by it
        /// and keeps reacting to site changes.
        /// </summary>
        public CacheTemplate(ICacheFacade facade, IModelAccessor<T> accessor)
        {
            CacheFacade = facade;
            Accessor = accessor;
            Models = new ObservableCollection<T>();
            Index = new Dictionary<object, T>();
            facade.PropertyChanged += Facade_PropertyChanged;
        }

        public event EventHandler<CacheRefreshEventArgs<T>> Refreshed;
        public IModelAccessor<T> ModelAccessor => Accessor;

        public bool IsLoaded { get; protected set; } = false;
        public virtual void Initialize() { }

        //Refreshes the select items of the cache having the Refreshed event raised on completion
        public async Task<IEnumerable<T>> RefreshSomeWithRefreshEvent(string originatorId, params object[] ids)
        {
            // Passing ids as an object array keeps them as the id list; an empty list means a full
            // refresh, not a refresh of nothing.
            return await Refresh(originatorId, ids, null, true);
        }

        //Refreshes the select items of the cache without triggering the refresh-event. Use this if you don't expect any other application-component to use the refresh-event mechanism.
        public async Task<IEnumerable<T>> RefreshSomeWithoutRefreshEvent(params object[] ids)
        {
            return await Refresh(null, ids, null, false);
        }

        //Refreshes the cache having the Refreshed event raised on completion
        public async Task<IEnumerable<T>> Refresh(string originatorId, Action<DataAccessProgressEventArgs> progressHandler, params object[] ids)
        {
            return await Refresh(originatorId, ids, progressHandler);
        }
        //Refreshes the cache having the Refreshed event raised on completion
        public async Task<IEnumerable<T>> Refresh(string originatorId, params object[] ids)
        {
            return await Refresh(originatorId, ids, null);
        }
        //Refreshes the chache. It is confirmed that all models given by ids are deleted, even models not previously loaded to the cache.
        public async Task<IEnumerable<T>> Deleted(string originatorId, params object[] ids)
        {
            // With deleted set, nothing is fetched: an empty result makes every cached model
            // matching the ids count as deleted.
            return await Refresh(originatorId, ids, null, true, null, true);
        }

        //Refreshes the cache having the Refreshed event raised on completion. Use the updateComparer argument to control
        //if a model should be updated as a result of the refresh. If two instances x and y are considered equal by the updateComparer,
        //then y will not replace x in the cache. If the the argument updateComparer is null, all models will always be updated
        //in the local cache.
        public async Task<IEnumerable<T>> Refresh(string originatorId, IEqualityComparer<T> updateComparer, params object[] ids)
        {
            return await Refresh(originatorId, ids, null, true, updateComparer);
        }

        //Gets all models of the cache. If the cache has not been loaded, the cache will be refreshed before thereturn value is calculated
        public async Task<IEnumerable<T>> GetAll(Action<DataAccessProgressEventArgs> progressHandler = null) 
        {
            // GetLock serialises first-time loading, so concurrent callers on an unloaded cache
            // cause one fetch rather than one each.
            await GetLock.WaitAsync();

            try
            {
                if (!IsLoaded)
                    await Refresh(null, progressHandler);

                // The array copy lets callers enumerate while later refreshes change Models.
                lock (Models)
                    return Models.ToArray();
            }
            finally
            {
                GetLock.Release();
            }
        }

        //Gets the single model with the given id from the cache. If the cache has not been loaded,
        //the cache will be refreshed before thereturn value is calculated
        public async Task<T> Find(object id, Action<DataAccessProgressEventArgs> progressHandler = null)
        {
            await GetLock.WaitAsync();

            try
            {
                if (!IsLoaded)
                    await Refresh(null, progressHandler);

                // Index is changed under the Models lock elsewhere, so the same lock is taken here.
                lock (Models)
                {
                    // An unknown id yields null rather than an exception.
                    Index.TryGetValue(id, out T model);

                    return model;
                }
            }
            finally
            {
                GetLock.Release();
            }
        }

        //Clears the models from the cache
        public void Clear()
        {
            // Resetting IsLoaded makes the next GetAll or Find fetch everything again.
            IsLoaded = false;

            lock (Models)
            {
                Models.Clear();
                Index.Clear();
            }
        }

        //Updates the local cache 
        public virtual CacheRefreshEventArgs<T> UpdateCache(string originatorId, IReadOnlyList<T> currentModels, Predicate<T> forMatching, IEqualityComparer<T> updateComparer = null)
        {
            lock (Models)
            {
                // Compare all items at the cache (probably holding only a filtered subset of all items) with
                // the current models. Separate those that has been updated, those that has been deleted and those
                // that are new.
                var cachedModels = Models.Where(model => forMatching(model)).ToList();
                // New, deleted and updated sets are all matched by id, so a model with the same id
                // is never added twice.
                var newModels = currentModels.Except(cachedModels, Equality.WithId<T, object>(Accessor.GetId)).ToList();
                var deletedModels = cachedModels.Except(currentModels, Equality.WithId<T, object>(Accessor.GetId)).ToList();

                if (updateComparer is null)
                    updateComparer = Equality.With<T>((x, y) => false);
                // Updated models are those present both locally and remotely, minus those the
                // comparer calls unchanged.
                var updatedModels = currentModels.Except(newModels, Equality.WithId<T, object>(Accessor.GetId))
                                                 .Except(deletedModels, Equality.WithId<T, object>(Accessor.GetId))
                                                 .Except(cachedModels, updateComparer).ToList();

                // Modify the list of models (not the context)
                deletedModels.ForEach(item =>
                                      {
                                          // Lookup is by id because the incoming item is a
                                          // different instance from the cached one.
                                          var model = Models.FirstOrDefault(model => Equals(Accessor.GetId(model), Accessor.GetId(item)));

                                          if (model != null)
                                          {
                                              Models.Remove(model);
                                              Index.Remove(Accessor.GetId(model));
                                          }
                                      });

                // Moddify the context
                updatedModels.ForEach(item =>
                                      {
                                          // First is safe here because updated items were taken
                                          // from cachedModels, which come from Models.
                                          var model = Models.First(m => Equals(Accessor.GetId(m), Accessor.GetId(item)));
                                          // Copying into the existing instance keeps references
                                          // held by bindings and callers valid.
                                          Accessor.Copy(item, model);
                                      });

                // Modify the list of models (not the context)
                newModels.ForEach(item =>
                                  {
                                      Models.Add(item);
                                      // Index.Add throws on a duplicate id, so the fetch must not
                                      // return the same id twice.
                                      Index.Add(Accessor.GetId(item), item);
                                  });

                var extendedAccessor = Accessor as IModelAccessorExtraExtended<T>;

                // Modify the context
                if (!(extendedAccessor is null))
                {
                    // Post-processing runs only after all additions, so it can resolve references
                    // to models that arrived in this same batch through Index.
                    updatedModels.ForEach(item =>
                                          {
                                              var model = Models.First(m => Equals(Accessor.GetId(m), Accessor.GetId(item)));
                                              extendedAccessor.PostFetchProcess(model, Index);
                                          });

                    newModels.ForEach(item => extendedAccessor.PostFetchProcess(item, Index));
                }

                return new CacheRefreshEventArgs<T>(originatorId, newModels, updatedModels, deletedModels);
            }
        }

        public virtual void UpdateCacheWithMultipleModels(string originatorId, IReadOnlyList<T> currentModels, IReadOnlyList<T> cachedModels, bool triggerRefreshed)
        {
            lock (Models)
            {
                // Unlike UpdateCache, the caller supplies cachedModels.
                var newModels = currentModels.Except(cachedModels, Equality.WithId<T, object>(Accessor.GetId)).ToList();
                var deletedModels = cachedModels.Except(currentModels, Equality.WithId<T, object>(Accessor.GetId)).ToList();
                // No comparer is used, so every model kept by id is copied.
                var updatedModels = currentModels.Except(newModels, Equality.WithId<T, object>(Accessor.GetId))
                                                 .Except(deletedModels, Equality.WithId<T, object>(Accessor.GetId)).ToList();
                // Modify the list of models (not the context)
                deletedModels.ForEach(item =>
                                      {
                                          var model = Models.FirstOrDefault(model => Equals(Accessor.GetId(model), Accessor.GetId(item)));
                                          if (model is not null)
                                          {
                                              Models.Remove(model);
                                              Index.Remove(Accessor.GetId(model));
                                          }
                                      });
                // Moddify the context
                updatedModels.ForEach(item =>
                                      {
                                          var model = Models.First(m => Equals(Accessor.GetId(m), Accessor.GetId(item)));
                                          Accessor.Copy(item, model);
                                      });
                // Modify the list of models (not the context)
                newModels.ForEach(item =>
                                  {
                                      Models.Add(item);
                                      Index.Add(Accessor.GetId(item), item);
                                  });

                if (triggerRefreshed)
                    Refreshed?.Invoke(this, new CacheRefreshEventArgs<T>(originatorId, newModels, updatedModels, deletedModels));
            }
        }

        //Updates the local cache 
        public virtual void UpdateCacheForModel(string originatorId, T newModel)
        {
            // The selector limits the comparison to this one id, so other cached models are never
            // treated as deleted.
            UpdateCache(originatorId, new T[]{newModel}.ToList(), (model) => Equals(Accessor.GetId(model), Accessor.GetId(newModel)));
        }
        public async Task WaitUntilRefreshed()
        {
            // Waiting for and releasing the lock returns once any refresh running now has
            // finished; nothing is held afterwards.
            await RefreshLock.WaitAsync();
            RefreshLock.Release();
        }
        protected virtual void OnFetchStatusChanged(object status)
        {
        }

        [Conditional("DEBUG")]
        protected void ValidateState()
        {

        }
        protected void Facade_PropertyChanged(object sender, string e)
        {
            // A refresh skipped for lack of a site is replayed as a full refresh once a site is
            // chosen; the task is not awaited.
            if (e == nameof(CacheFacade.CurrentSite) && refreshAttemptedWithoutSite)
            {
                Refresh(string.Empty);
            }
        }
        protected async Task<IEnumerable<T>> Refresh(string originatorId, object[] ids, Action<DataAccessProgressEventArgs> progressHandler,
                                                     bool triggerRefreshed = true, IEqualityComparer<T> updateComparer = null, bool deleted = false)
        {
            if (CacheFacade.CurrentSite is null)
            {
                // The flag stays set after the replay, so every later site change refreshes again.
                refreshAttemptedWithoutSite = true; // must occur before existing early from this method
                return Enumerable.Empty<T>();
            }

            Predicate<T> selector = model => true;  // All items matches the selector

            // With ids, only models with those ids are compared, so a partial fetch does not
            // delete the rest.
            if (ids.Any())                          // But if one or more ids are given, only those matches the selector
                selector = model => ids.Contains(Accessor.GetId(model));

            await RefreshLock.WaitAsync();

            try
            {
                // Fetch new items from the data source
                CacheFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"load {typeof(T)}"));

                FetchDataResult<T> result;

                // Partial fetches need IModelAccessorExtended; other accessors can only refresh
                // everything.
                if (ids.Length == 0)
                    result = await Accessor.FetchAll(progressHandler);
                else if (Accessor is IModelAccessorExtended<T>)
                {
                    if (deleted)
                        result = new([]);
                    else
                    {
                        if (ids.Length == 1)
                            result = await (Accessor as IModelAccessorExtended<T>).FetchOne(ids.Single());
                        else
                            result = await (Accessor as IModelAccessorExtended<T>).FetchSome(ids);
                    }
                }
                else
                    throw new ArgumentException("Attempt to call CacheTemplate.Refresh with ids parameter but this is not supported for this cache. The accessor for this cache should Implement the IModelAccessorExtended interface");

                var models = result.Items.ToArray();

                // Replace local cache with the list of new items
                var cacheRefreshEvent = UpdateCache(originatorId, models, selector, updateComparer);
                OnFetchStatusChanged(result.Status);

                CacheFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessCompleted, $"load {typeof(T)}"));

                IReadOnlyList<T> localList;

                lock (Models)
                    localList = Models.ToArray();

                // Only a full refresh marks the cache loaded.
                if (ids.Length == 0)
                    IsLoaded = true;

                if (triggerRefreshed)
                    Refreshed?.Invoke(this, cacheRefreshEvent);

                return localList;
            }
            catch (Exception ex)
            {
                // A failed refresh marks the cache unloaded so the next read tries again.
                IsLoaded = false;
                CacheFacade.InvokeDataAccessUpdated(this, new DataAccessEventArgs(DataAccessEventKind.AccessFailed, $"Could not load {typeof(T)}", ex));
                throw;
            }
            finally
            {
                // Released in finally so a failing fetch does not block later refreshes or
                // WaitUntilRefreshed.
                RefreshLock.Release();
            }
        }
    }

    public class FetchDataResult<T>
    {
        public FetchDataResult(System.Collections.Generic.IEnumerable<T> items, object status = null)
        {
            Items = items;
            Status = status;
        }

        public System.Collections.Generic.IEnumerable<T> Items { get; }
        public object Status { get; }
    }
}
