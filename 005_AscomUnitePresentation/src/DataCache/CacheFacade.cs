/*
 * Provides one shared cache entry point, created lazily, that owns the organization and
 * access-right-group caches. It also holds the currently selected site, whose server endpoint the
 * access-right-group fetches read. Events pass data-access messages, load progress and property
 * changes on to listeners. The selected site arrives through a Prism event subscription that
 * writes CurrentSite.
 */
using System;

namespace Ascom.Unite.Presentation.DataCache
{
    public class CacheFacade : ICacheFacade
    {
        public event EventHandler<DataAccessEventArgs> DataAccessUpdated;

        public event EventHandler<DataAccessProgressEventArgs> LoadProgressUpdated;

        public event EventHandler<string> PropertyChanged;

        public event EventHandler<Exception> PubSubError;

        private static CacheFacade instance;

        public static CacheFacade Instance
        {
            // Creates the instance on first read. The setter can swap in another instance, and
            // later reads return that one.
            get => instance ?? (instance = new CacheFacade());

            set => instance = value;
        }

        /// <summary>
        /// The handler reads Instance on each event instead of capturing it, so a replaced instance
        /// still receives the selected site.
        /// </summary>
        public static void SetEventAggregator(Prism.Events.IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<Events.SiteSelectedEvent>()
                .Subscribe(site => { Instance.CurrentSite = site; });
        }

        private Facades.Models.SiteModel currentSite;

        /// <summary>
        /// Each cache is given this facade and initialized at once, so constructing the facade also
        /// runs each cache's Initialize.
        /// </summary>
        public CacheFacade()
        {
            Organizations = new Caches.OrganizationCache(this);
            Organizations.Initialize();

            AccessRightGroups = new Caches.AccessRightGroupCache(this);
            AccessRightGroups.Initialize();
        }

        public Caches.OrganizationCache Organizations { get; }

        public Caches.AccessRightGroupCache AccessRightGroups { get; }

        public Facades.Models.SiteModel CurrentSite
        {
            get => currentSite;

            set
            {
                // Assigning the same site again raises no PropertyChanged.
                if (currentSite != value)
                {
                    currentSite = value;
                    PropertyChanged?.Invoke(this, nameof(CurrentSite));
                }
            }
        }

        /// <summary>
        /// Lets code holding the facade raise DataAccessUpdated with its own sender, because an
        /// event can only be invoked from inside its declaring class.
        /// </summary>
        public void InvokeDataAccessUpdated(object sender, DataAccessEventArgs args)
        {
            DataAccessUpdated?.Invoke(sender, args);
        }
    }
}
