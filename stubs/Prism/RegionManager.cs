// Stand-in for Prism 6 (Prism.Regions): the region manager and the RegionName/RegionManager attached properties that turn controls into regions.
[assembly: System.Windows.Markup.XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]

namespace Prism.Regions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;

    /// <summary>
    /// Holds the regions of an application. A control gets a region when it has a RegionName and a RegionManager is
    /// set on it or on one of its ancestors; the region is created as soon as that ancestor is reachable (on set,
    /// on Loaded, or when the regions are read on the control's thread). A content control shows the active view,
    /// a selector lists the views and shows the active one selected, another items control lists all views.
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionHostChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null, OnRegionHostChanged));

        private static readonly DependencyProperty RegionProperty = DependencyProperty.RegisterAttached(
            "Region", typeof(IRegion), typeof(RegionManager), new PropertyMetadata(null));

        // Controls named as regions whose region manager was not reachable yet.
        private static readonly List<WeakReference<DependencyObject>> PendingHosts = new List<WeakReference<DependencyObject>>();
        private static bool updating;

        private readonly RegionCollection regions;
        private readonly IRegionBehaviorFactory behaviorFactory;

        public RegionManager()
            : this(null)
        {
        }

        /// <param name="behaviorFactory">Behaviors attached to each region created; may be null.</param>
        public RegionManager(IRegionBehaviorFactory behaviorFactory)
        {
            this.behaviorFactory = behaviorFactory;
            this.regions = new RegionCollection();
        }

        public IRegionCollection Regions => this.regions;

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        /// <summary>
        /// Creates the regions of all named controls that can now reach a region manager.
        /// </summary>
        public static void UpdateRegions()
        {
            if (updating)
            {
                return;
            }

            updating = true;
            try
            {
                foreach (var reference in PendingHosts.ToList())
                {
                    if (!reference.TryGetTarget(out var host) || host.GetValue(RegionProperty) != null)
                    {
                        PendingHosts.Remove(reference);
                        continue;
                    }

                    if (host.CheckAccess() && FindRegionManager(host) is RegionManager manager)
                    {
                        PendingHosts.Remove(reference);
                        manager.CreateRegion(host, GetRegionName(host));
                    }
                }
            }
            finally
            {
                updating = false;
            }
        }

        public IRegionManager AddToRegion(string regionName, object view)
        {
            this.Regions[regionName].Add(view);
            return this;
        }

        public void RequestNavigate(string regionName, Uri source) => this.RequestNavigate(regionName, source, null);

        public void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback)
        {
            if (!this.Regions.ContainsRegionWithName(regionName))
            {
                navigationCallback?.Invoke(new NavigationResult(new NavigationContext(null, source), false));
                return;
            }

            this.Regions[regionName].RequestNavigate(source, navigationCallback);
        }

        public void RequestNavigate(string regionName, string source) => this.RequestNavigate(regionName, source, null);

        public void RequestNavigate(string regionName, string source, Action<NavigationResult> navigationCallback)
            => this.RequestNavigate(regionName, new Uri(source, UriKind.RelativeOrAbsolute), navigationCallback);

        private static void OnRegionHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (GetRegionName(d) != null && d.GetValue(RegionProperty) == null)
            {
                if (!PendingHosts.Any(reference => reference.TryGetTarget(out var host) && host == d))
                {
                    PendingHosts.Add(new WeakReference<DependencyObject>(d));
                    if (d is FrameworkElement element)
                    {
                        element.Loaded += (sender, args) => UpdateRegions();
                    }
                }
            }

            UpdateRegions();
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            while (element != null)
            {
                if (element.ReadLocalValue(RegionManagerProperty) is IRegionManager manager)
                {
                    return manager;
                }

                element = LogicalTreeHelper.GetParent(element) ?? (element is Visual ? VisualTreeHelper.GetParent(element) : null);
            }

            return null;
        }

        private void CreateRegion(DependencyObject host, string regionName)
        {
            Region region;
            switch (host)
            {
                case Selector selector:
                    region = new Region(regionName, true);
                    selector.ItemsSource = region.Views;
                    selector.SelectionChanged += (sender, args) =>
                    {
                        if (args.OriginalSource == selector && selector.SelectedItem != null && region.Views.Contains(selector.SelectedItem))
                        {
                            region.Activate(selector.SelectedItem);
                        }
                    };
                    ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += (sender, args) => selector.SelectedItem = region.ActiveViews.FirstOrDefault();
                    break;
                case ItemsControl itemsControl:
                    region = new Region(regionName, false);
                    // Prism's ItemsControl adapter throws InvalidOperationException when
                    // ItemsSource is already set or bound, and moves any entries already in Items
                    // into the region. This stub does neither: it overwrites ItemsSource, and WPF
                    // itself throws if Items is not empty at that point.
                    itemsControl.ItemsSource = region.Views;
                    break;
                case ContentControl contentControl:
                    // Prism's ContentControl adapter throws InvalidOperationException when the
                    // control's Content is already set or bound. This stub does not check, and
                    // replaces any existing Content as soon as a view becomes active.
                    region = new Region(regionName, true);
                    ((INotifyCollectionChanged)region.ActiveViews).CollectionChanged += (sender, args) => contentControl.Content = region.ActiveViews.FirstOrDefault();
                    ((INotifyCollectionChanged)region.Views).CollectionChanged += (sender, args) =>
                    {
                        if (args.Action == NotifyCollectionChangedAction.Add && region.ActiveViews.Count == 0)
                        {
                            region.Activate(args.NewItems[0]);
                        }
                    };
                    break;
                default:
                    // Prism chooses how to handle a host through region adapter mappings keyed by
                    // control type, and more adapters can be registered there. This stub knows
                    // only these three control kinds and has no mappings to extend.
                    throw new NotSupportedException("Region " + regionName + ": a " + host.GetType().Name + " cannot host a region (use a ContentControl or an ItemsControl).");
            }

            host.SetValue(RegionProperty, region);
            this.regions.Add(region);
            foreach (var key in this.behaviorFactory ?? Enumerable.Empty<string>())
            {
                var behavior = this.behaviorFactory.CreateFromKey(key);
                behavior.Region = region;
                behavior.Attach();
            }
        }

        /// <summary>
        /// A region created for a name already present replaces the older one (its control was replaced).
        /// </summary>
        private sealed class RegionCollection : IRegionCollection
        {
            private readonly List<IRegion> regions = new List<IRegion>();

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public IRegion this[string regionName]
            {
                get
                {
                    UpdateRegions();
                    return this.regions.FirstOrDefault(region => region.Name == regionName)
                        ?? throw new KeyNotFoundException("No region named " + regionName + ".");
                }
            }

            public bool ContainsRegionWithName(string regionName)
            {
                UpdateRegions();
                return this.regions.Any(region => region.Name == regionName);
            }

            public void Add(IRegion region)
            {
                var index = this.regions.FindIndex(existing => existing.Name == region.Name);
                if (index < 0)
                {
                    this.regions.Add(region);
                    this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, region));
                    return;
                }

                // Prism's region collection throws ArgumentException when a region with the same
                // name is added. This stub instead swaps in the new region and raises a Replace
                // change.
                var old = this.regions[index];
                this.regions[index] = region;
                this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, region, old));
            }

            public IEnumerator<IRegion> GetEnumerator()
            {
                UpdateRegions();
                return this.regions.ToList().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
        }
    }
}
