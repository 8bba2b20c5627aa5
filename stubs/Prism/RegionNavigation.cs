// Stand-in for Prism 6 (Prism.Regions): navigation inside one region (confirm, navigate from, load or reuse the view, navigate to).
namespace Prism.Regions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using Microsoft.Practices.ServiceLocation;

    public class RegionNavigationService : IRegionNavigationService
    {
        public RegionNavigationService(IRegion region)
        {
            this.Region = region;
        }

        public event EventHandler<RegionNavigationEventArgs> Navigated;

        public IRegion Region { get; }

        /// <summary>
        /// Asks each active view that confirms navigation, then shows the target view: an existing view of the region
        /// whose type or export contract names the target and that accepts it, else a new one from the service locator.
        /// </summary>
        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback)
        {
            navigationCallback = navigationCallback ?? (result => { });
            var context = new NavigationContext(this, target);
            var confirmers = this.Region.ActiveViews.SelectMany(ViewAndDataContext).OfType<IConfirmNavigationRequest>().ToList();
            this.Confirm(confirmers, 0, context, navigationCallback);
        }

        private static IEnumerable<object> ViewAndDataContext(object view)
        {
            yield return view;
            var dataContext = (view as FrameworkElement)?.DataContext;
            if (dataContext != null && dataContext != view)
            {
                yield return dataContext;
            }
        }

        private void Confirm(IList<IConfirmNavigationRequest> confirmers, int index, NavigationContext context, Action<NavigationResult> navigationCallback)
        {
            if (index == confirmers.Count)
            {
                this.Navigate(context, navigationCallback);
                return;
            }

            try
            {
                confirmers[index].ConfirmNavigationRequest(context, canNavigate =>
                {
                    if (canNavigate)
                    {
                        this.Confirm(confirmers, index + 1, context, navigationCallback);
                    }
                    else
                    {
                        navigationCallback(new NavigationResult(context, false));
                    }
                });
            }
            catch (Exception e)
            {
                navigationCallback(new NavigationResult(context, e));
            }
        }

        private void Navigate(NavigationContext context, Action<NavigationResult> navigationCallback)
        {
            NavigationResult result;
            try
            {
                foreach (var aware in this.Region.ActiveViews.SelectMany(ViewAndDataContext).OfType<INavigationAware>().ToList())
                {
                    aware.OnNavigatedFrom(context);
                }

                var view = this.LoadView(context);
                this.Region.Activate(view);
                foreach (var aware in ViewAndDataContext(view).OfType<INavigationAware>())
                {
                    aware.OnNavigatedTo(context);
                }

                this.Navigated?.Invoke(this, new RegionNavigationEventArgs(context));
                result = new NavigationResult(context, true);
            }
            catch (Exception e)
            {
                Trace.TraceError("Navigation of region {0} to {1} failed: {2}", this.Region.Name, context.Uri, e);
                result = new NavigationResult(context, e);
            }

            navigationCallback(result);
        }

        private object LoadView(NavigationContext context)
        {
            var uri = context.Uri;
            // Prism trims leading slashes from the navigation contract. Here an absolute URI keeps
            // the slash that AbsolutePath starts with, so it is compared with type and contract
            // names including that slash.
            var contract = (uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString).Split('?')[0];
            var existing = this.Region.Views.FirstOrDefault(view => Names(view.GetType()).Contains(contract) && IsNavigationTarget(view, context));
            if (existing != null)
            {
                return existing;
            }

            var created = ServiceLocator.Current.GetInstance<object>(contract);
            if (!this.Region.Views.Contains(created))
            {
                this.Region.Add(created);
            }

            return created;
        }

        private static IEnumerable<string> Names(Type viewType)
            => new[] { viewType.Name, viewType.FullName }.Concat(viewType.GetCustomAttributes<ExportAttribute>(false).Select(export => export.ContractName));

        private static bool IsNavigationTarget(object view, NavigationContext context)
        {
            // Prism asks both the view and its data context and rejects the candidate if either
            // says no. This stub asks only the view when the view is navigation-aware, and its
            // data context only otherwise.
            var aware = view as INavigationAware ?? (view as FrameworkElement)?.DataContext as INavigationAware;
            return aware?.IsNavigationTarget(context) ?? true;
        }
    }
}
