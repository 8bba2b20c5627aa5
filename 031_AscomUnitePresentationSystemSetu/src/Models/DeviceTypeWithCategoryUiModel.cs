namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ascom.Unite.Presentation.Extensions;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Converters;
    using Prism.Mvvm;

    /// <summary>
    /// UI model for device type with category.
    /// </summary>
    /// <seealso cref="Prism.Mvvm.BindableBase" />
    public class DeviceTypeWithCategoryUiModel : BindableBase
    {
        private readonly DeviceTypeWithCategoryModel model;
        private SiteModel site;
        private bool hasAccess;
        private readonly ObservableCollection<CategoryModel> categories = new ObservableCollection<CategoryModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTypeWithCategoryUiModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="site">The site.</param>
        public DeviceTypeWithCategoryUiModel(DeviceTypeWithCategoryModel model, SiteModel site)
        {
            this.model = model;
            this.site = site;
            // Taken once at construction from the category's module; a later change of permissions
            // is not reflected unless HasAccess is set.
            this.hasAccess = ClaimsIdentitySessionManager.Current.User.HasAccessToModule(model.Category.Module.Id);
            this.RefreshCategories();
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public DeviceTypeWithCategoryModel Model => this.model;

        /// <summary>
        /// Gets or sets the site.
        /// </summary>
        public SiteModel Site
        {
            get => this.site;
            set
            {
                this.site = value;
                this.OnPropertyChanged(() => this.Site);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the category can be changed.
        /// </summary>
        public bool CanChangeCategory => !this.model.HasDeviceAddresses;

        /// <summary>
        /// Gets the categories.
        /// </summary>
        public ObservableCollection<CategoryModel> Categories => this.categories;

        /// <summary>
        /// Gets or sets a value indicating whether logged in user has permissions to access selected category's module.
        /// </summary>
        public bool HasAccess
        {
            get => this.hasAccess;
            set
            {
                this.hasAccess = value;
                this.OnPropertyChanged(() => this.HasAccess);
            }
        }


        /// <summary>
        /// Gets the share kind list based on the capabilities of the device type.
        /// </summary>
        public IEnumerable<DeviceShareKindModel> ShareKindList
        {
            get
            {
                // Cast does not return null, so the '?.' check never matters; an empty capability
                // set returns a single None entry, so the share selector always has at least one
                // option.
                var list = this.model.DeviceType.ShareCapabilities.Cast<DeviceShareKindModel>();

                if (list?.Any() == false)
                {
                    return new List<DeviceShareKindModel> { DeviceShareKindModel.None };
                }

                return list;
            }
        }

        /// <summary>
        /// Refreshes the categories.
        /// </summary> 
        public void RefreshCategories()
        {
            // Loaded asynchronously; the collection stays empty until the task completes. The
            // update is marshalled to the dispatcher because the bound ObservableCollection must
            // be changed on the UI thread.
            SystemSetupFacade.Instance.GetCategoriesBySite(this.Site).ContinueWith(
                task =>
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        // A failed or cancelled load returns before Clear, so the previous list
                        // is kept.
                        if (task.Exception != null || task.IsCanceled)
                        {
                            return;
                        }

                        this.categories.Clear();

                        var result = new ObservableCollection<CategoryModel>();

                        result.AddRange(task.Result);

                        // Access is checked against the module of the current category: if the
                        // user has it, only categories whose module is also accessible are
                        // offered; if not, every category is listed so the current one stays
                        // visible.
                        if (this.hasAccess)
                        {
                            var categoriesList = result.FilterByDeviceType(this.model.DeviceType).Where(cat =>
                                ClaimsIdentitySessionManager.Current.User.HasAccessToModule(cat.Module.Id));

                            this.categories.AddRange(categoriesList);
                        }
                        else
                        {
                            this.categories.AddRange(result.FilterByDeviceType(this.model.DeviceType));
                        }

                        // Raised for Model so bindings that depend on it re-read once the category
                        // list has changed.
                        this.OnPropertyChanged(() => this.Model);
                    });
                });
        }

        /// <summary>
        /// Refreshes the categories.
        /// </summary>
        /// <param name="categoryList">The category list.</param>
        public void RefreshCategories(IEnumerable<CategoryModel> categoryList)
        {
            // Items are changed one by one instead of the whole list being replaced, so selections
            // bound to existing items survive. Example: current ids {1,2}, new ids {2,3} adds 3
            // and removes 1.
            var categoriesList = categoryList.FilterByDeviceType(this.model.DeviceType).ToList();
            var newIds = categoriesList.Select(item => item.Id).ToList();
            var currentIds = this.categories.Select(item => item.Id).ToList();

            var add = newIds.Except(currentIds);
            var del = currentIds.Except(newIds);

            foreach (var id in add)
            {
                // Single throws if the incoming list holds duplicate ids.
                this.categories.Add(categoriesList.Single(item => item.Id == id));
            }

            foreach (var id in del)
            {
                var category = this.categories.Single(item => item.Id == id);
                this.categories.Remove(category);
            }

            this.OnPropertyChanged(() => this.Model);
        }
    }
}
