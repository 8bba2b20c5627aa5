/*
 * Reads and writes applications, per-application settings, setting categories and modules in an
 * Entity Framework store, converting between store entities and data contracts. Methods that reach
 * the store open their own Context from the repository's connection string and dispose it before
 * returning. Results are therefore fully loaded into lists or converted objects first, and no
 * tracked entity outlives a call. Settings are rows keyed by application, category key and setting
 * key, with a separate nullable column for each value type. The typed setters write only their own
 * column, and the typed getters fall back to a caller default when the row or that column is
 * empty.
 */
namespace Ascom.Unite.Services.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Linq;
    using static System.StringComparison;
    using Ascom.Unite.Services.Data.Converters;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;

    using System.Xml.Linq;
    using static Ascom.Unite.Services.DataContracts.ModuleRoleDataContract;

    /// <summary>
    /// Data related to the system setup
    /// </summary>
    public partial class SystemSetupRepository : Repository
    {
        /// <summary>
        /// XML namespace string for elements built or read by this repository; it is exposed only
        /// as an XNamespace through Ns.
        /// </summary>
        private const string AscomUniteNamespace = "http://vendor.example/Unite";

        /// <summary>
        /// Fixed at construction and exposed through MaxBatchCount; the two shorter constructors
        /// set it to 1000.
        /// </summary>
        private readonly int maxBatchCount;

        #region Constructor

        /// <summary>
        /// Reads the "Context" connection string from application configuration; if that entry is
        /// absent the indexer returns null and reading ConnectionString throws a
        /// NullReferenceException.
        /// </summary>
        public SystemSetupRepository() : this(ConfigurationManager.ConnectionStrings["Context"].ConnectionString, 1000)
        {
        }

        /// <summary>
        /// Uses the given connection string with the same batch count of 1000 as the parameterless
        /// constructor.
        /// </summary>
        public SystemSetupRepository(string connectionString) : this(connectionString, 1000)
        {
        }

        /// <summary>
        /// The base constructor receives the connection string; every method below opens its
        /// Context from connectionString.
        /// </summary>
        public SystemSetupRepository(string connectionString, int maxBatchCount) : base(connectionString)
        {
            this.maxBatchCount = maxBatchCount;
        }

        public int MaxBatchCount
        {
            get { return this.maxBatchCount; }
        }

        #endregion

        /// <summary>
        /// Converts the namespace constant to an XNamespace through its implicit string conversion
        /// each time it is read.
        /// </summary>
        private static XNamespace Ns
        {
            get { return AscomUniteNamespace; }
        }

        #region System setup exchange

        /// <summary>
        /// Gives every module that has no state the Operating state, as one save over all changed
        /// modules.
        /// </summary>
        public void SetNullModuleStateToOperating()
        {
            using (Context context = new Context(this.connectionString))
            {
                // Only modules whose State reference is null are visited; modules that already
                // have any state keep it.
                foreach (var item in context.Modules.Where(item => item.State == null))
                {
                    // The Operating state row is found by matching its stored Value to the enum's
                    // integer; Single throws if no such row exists or if more than one does. The
                    // lookup is repeated for each module.
                    item.State = context.ModuleStates.Single(item2 => item2.Value == (int)ModuleStateDataContract.Operating);
                }

                // A single SaveChanges writes every reassigned module together; with no null-state
                // modules it saves nothing.
                context.SaveChanges();
            }
        }

        #endregion

        #region Applications

        /// <summary>
        /// Inserts or updates an application.
        /// </summary>
        /// <param name="application">Application information</param>
        /// <returns>The new application info</returns>
        public virtual ApplicationDataContract AddOrUpdateApplication(ApplicationDataContract application)
        {
            using (Context context = new Context(this.connectionString))
            {
                // The check runs before anything is added, so an empty identifier leaves the store
                // unchanged and reaches the caller as an InvalidOperationException.
                if (application.ApplicationIdentifier == Guid.Empty)
                {
                    throw new InvalidOperationException("The application identifier can not be empty.");
                }

                // A new entity filled from the contract rather than one loaded from the store;
                // AddOrUpdate then decides whether it becomes an insert or an update.
                Models.Application data = new Models.Application();
                ApplicationConverter.Populate(data, application);

                // The Migrations AddOrUpdate extension matches on the entity key: a row with the
                // same key is overwritten with these values, otherwise a new row is inserted.
                context.Applications.AddOrUpdate(data);

                context.SaveChanges();

                // The entity is converted back after SaveChanges, so the returned contract
                // reflects the entity as it stands after the save.
                return ApplicationConverter.Convert(data);
            }
        }

        /// <summary>
        /// Deletes an application.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        public virtual void DeleteApplication(Guid applicationIdentifier)
        {
            using (Context context = new Context(this.connectionString))
            {
                // Single throws an InvalidOperationException when no application has this
                // identifier, so deleting an unknown application fails rather than doing nothing.
                Models.Application data = context.Applications.Single(item => item.ApplicationIdentifier == applicationIdentifier);
                // The entity is already tracked by this query, so marking it Deleted is enough for
                // SaveChanges to issue the delete.
                context.Entry(data).State = EntityState.Deleted;

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Tries to get an application.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="application">Application info</param>
        /// <returns>True if found, false if not</returns>
        public virtual bool TryGetApplicationByIdentifier(Guid applicationIdentifier, out ApplicationDataContract application)
        {
            using (Context context = new Context(this.connectionString))
            {
                // SingleOrDefault yields null when nothing matches, and throws if more than one
                // row carries the identifier.
                Models.Application data = context.Applications.SingleOrDefault(item => item.ApplicationIdentifier == applicationIdentifier);
                // On a miss the out value is null and the method returns false; on a hit the
                // converted contract is returned through the out parameter.
                application = data != null ? ApplicationConverter.Convert(data) : null;
                return application != null;
            }
        }

        /// <summary>
        /// Gets all registered applications.
        /// </summary>
        /// <returns>Applications info</returns>
        public virtual IEnumerable<ApplicationDataContract> GetApplications()
        {
            using (Context context = new Context(this.connectionString))
            {
                // The first ToList loads the entities so ApplicationConverter runs in memory
                // instead of inside the store query; the second ToList builds the result before
                // the context is disposed.
                return context.Applications.ToList().Select(item =>
                {
                    return ApplicationConverter.Convert(item);
                }).ToList();
            }
        }

        /// <summary>
        /// Gets all registered application warm up url list.
        /// </summary>
        /// <param name="baseUrl">Base url to add</param>
        /// <returns>Application warm up urls</returns>
        public virtual IEnumerable<Uri> GetApplicationWarmUpUris(string baseUrl)
        {
            // Collects one absolute Uri per usable entry of each active application's
            // comma-separated warm-up list; inactive applications contribute nothing.
            List<Uri> returnResult = new List<Uri>();

            List<Models.Application> applications;

            using (Context context = new Context(this.connectionString))
            {
                // Active applications are loaded into a list so the string work below runs after
                // the context has been released.
                applications = context.Applications.Where(item => item.IsActive).ToList();
            }

            foreach (Models.Application application in applications)
            {
                // Applications with a null, empty or whitespace-only list are skipped.
                if (!string.IsNullOrWhiteSpace(application.WarmUpRelativeUrlList))
                {
                    // Splits on commas and drops empty pieces but does not trim them. For example,
                    // "home,,api/status" yields "home" and "api/status".
                    foreach (string rawRelativeUrl in application.WarmUpRelativeUrlList.Split(
                        new char[] { ',' },
                        StringSplitOptions.RemoveEmptyEntries))
                    {
                        string modifiedRawRelativeUrl = rawRelativeUrl;

                        // Each piece is given a leading slash if it lacks one, so "home" and
                        // "/home" produce the same path.
                        if (!rawRelativeUrl.StartsWith("/"))
                        {
                            modifiedRawRelativeUrl = "/" + rawRelativeUrl;
                        }

                        // Plain concatenation: with base B, "home" becomes B + "/home". With a
                        // null base the string is only "/home", which is not absolute and is
                        // dropped below.
                        modifiedRawRelativeUrl = baseUrl + modifiedRawRelativeUrl;

                        // Only strings that form a well-formed absolute URI are kept; any others,
                        // such as ones containing spaces, are silently left out instead of
                        // throwing.
                        if (Uri.IsWellFormedUriString(modifiedRawRelativeUrl, UriKind.Absolute))
                        {
                            returnResult.Add(
                                new Uri(
                                    modifiedRawRelativeUrl,
                                    UriKind.Absolute));
                        }
                    }
                }
            }

            return returnResult;
        }
        #endregion

        #region Application settings

        /// <summary>
        /// Inserts or updates an bool setting value.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="value">Value to set</param>
        /// <param name="description">Setting description</param>
        /// <returns>Updated value</returns>
        public virtual bool AddOrUpdateApplicationBoolSetting(Guid applicationIdentifier, string settingKey, bool value, string description)
        {
            // The typed setters and getters always work in the empty category; only the
            // five-argument string setter can address another category.
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                // Finds the existing row for this application, empty category and key. The key
                // comparisons are written as invariant-culture, case-insensitive matches, and
                // Include brings the related application along.
                ApplicationSetting setting = context.ApplicationSettings.Include(a => a.Application).FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // No matching row: a new one is built and its owning application is obtained
                // through GetAndAssertApplication on the same context before the row is added.
                if (setting == null)
                {
                    setting = new ApplicationSetting();
                    setting.Application = GetAndAssertApplication(applicationIdentifier, context);
                    setting.ApplicationIdentifier = applicationIdentifier;
                    setting.CategoryKey = theCategoryKey;
                    setting.SettingKey = settingKey;
                    setting.Description = description;

                    setting.BoolValue = value;

                    context.ApplicationSettings.Add(setting);
                }
                else
                {
                    // On update a null description keeps the stored one, so callers can change
                    // only the value by passing null.
                    if (description != null)
                    {
                        setting.Description = description;
                    }

                    // Only BoolValue is written; any other typed value column on an existing row
                    // keeps whatever it held.
                    setting.BoolValue = value;
                }

                context.SaveChanges();

                // Returns the value just stored; because a non-null bool was assigned, the false
                // fallback is not reached on this path.
                return setting.BoolValue ?? false;
            }
        }

        /// <summary>
        /// Inserts or updates an integer setting value.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="value">Value to set</param>
        /// <param name="description">Setting description</param>
        /// <returns>Updated value</returns>
        public virtual int AddOrUpdateApplicationIntSetting(Guid applicationIdentifier, string settingKey, int value, string description)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                // Same lookup as the bool setter: this application, empty category, key written as
                // a case-insensitive match.
                ApplicationSetting setting = context.ApplicationSettings.Include(a => a.Application).FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // Missing row: created with the application from GetAndAssertApplication, empty
                // category, key, description and IntValue.
                if (setting == null)
                {
                    setting = new ApplicationSetting();
                    setting.Application = GetAndAssertApplication(applicationIdentifier, context);
                    setting.ApplicationIdentifier = applicationIdentifier;
                    setting.CategoryKey = theCategoryKey;
                    setting.SettingKey = settingKey;
                    setting.Description = description;

                    setting.IntValue = value;

                    context.ApplicationSettings.Add(setting);
                }
                else
                {
                    // A null description leaves an existing row's description unchanged.
                    if (description != null)
                    {
                        setting.Description = description;
                    }

                    // Writes only IntValue; other typed columns of the row are not touched.
                    setting.IntValue = value;
                }

                context.SaveChanges();

                // Returns the integer just saved; the 0 fallback only covers the nullable column
                // type.
                return setting.IntValue ?? 0;
            }
        }

        /// <summary>
        /// Inserts or updates a DateTime setting value.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="value">Value to set</param>
        /// <param name="description">Setting description</param>
        /// <returns>Updated value</returns>
        public virtual DateTime AddOrUpdateApplicationDateTimeSetting(Guid applicationIdentifier, string settingKey, DateTime value, string description)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                // Finds the row for this application, empty category and setting key.
                ApplicationSetting setting = context.ApplicationSettings.Include(a => a.Application).FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // Missing row: created with the application from GetAndAssertApplication and the
                // given DateTime.
                if (setting == null)
                {
                    setting = new ApplicationSetting();
                    setting.Application = GetAndAssertApplication(applicationIdentifier, context);
                    setting.ApplicationIdentifier = applicationIdentifier;
                    setting.CategoryKey = theCategoryKey;
                    setting.SettingKey = settingKey;
                    setting.Description = description;

                    setting.DateTimeValue = value;

                    context.ApplicationSettings.Add(setting);
                }
                else
                {
                    if (description != null)
                    {
                        setting.Description = description;
                    }

                    // Updates only DateTimeValue, keeping a stored description when none is
                    // passed.
                    setting.DateTimeValue = value;
                }

                context.SaveChanges();

                // Returns the DateTime just saved; DateTime.MinValue is only the nullable
                // fallback.
                return setting.DateTimeValue ?? DateTime.MinValue;
            }
        }

        /// <summary>
        /// Inserts or updates a TimeSpan setting value.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="value">Value to set</param>
        /// <param name="description">Setting description</param>
        /// <returns>Updated value</returns>
        public virtual TimeSpan AddOrUpdateApplicationTimeSpanSetting(Guid applicationIdentifier, string settingKey, TimeSpan value, string description)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                // Finds the row for this application, empty category and setting key.
                ApplicationSetting setting = context.ApplicationSettings.Include(a => a.Application).FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // Missing row: created with the application from GetAndAssertApplication and the
                // given TimeSpan.
                if (setting == null)
                {
                    setting = new ApplicationSetting();
                    setting.Application = GetAndAssertApplication(applicationIdentifier, context);
                    setting.ApplicationIdentifier = applicationIdentifier;
                    setting.CategoryKey = theCategoryKey;
                    setting.SettingKey = settingKey;
                    setting.Description = description;

                    setting.TimeSpanValue = value;

                    context.ApplicationSettings.Add(setting);
                }
                else
                {
                    if (description != null)
                    {
                        setting.Description = description;
                    }

                    // Updates only TimeSpanValue, keeping a stored description when none is
                    // passed.
                    setting.TimeSpanValue = value;
                }

                context.SaveChanges();

                // Returns the TimeSpan just saved; TimeSpan.Zero is only the nullable fallback.
                return setting.TimeSpanValue ?? TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Delegates with an empty category key, so it addresses the same rows as the typed setters
        /// and getters.
        /// </summary>
        public virtual string AddOrUpdateApplicationStringSetting(Guid applicationIdentifier, string settingKey, string value, string description)
        {
            return AddOrUpdateApplicationStringSetting(applicationIdentifier, string.Empty, settingKey, value, description);
        }

        /// <summary>
        /// Inserts or updates a string setting value.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="categoryKey">Setting category key</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="value">Value to set</param>
        /// <param name="description">Setting description</param>
        /// <returns>Updated value</returns>
        public virtual string AddOrUpdateApplicationStringSetting(Guid applicationIdentifier, string categoryKey, string settingKey, string value, string description)
        {
            // A null category is treated as the empty category, so null and "" address the same
            // row.
            string theCategoryKey = categoryKey ?? string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                // Unlike the typed setters, the lookup uses the caller's category, so the same key
                // can exist once per category.
                ApplicationSetting setting = context.ApplicationSettings.Include(a => a.Application).FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                if (setting == null)
                {
                    setting = new ApplicationSetting();
                    setting.Application = GetAndAssertApplication(applicationIdentifier, context);
                    setting.ApplicationIdentifier = applicationIdentifier;
                    setting.CategoryKey = theCategoryKey;
                    setting.SettingKey = settingKey;
                    setting.Description = description;

                    setting.StringValue = value;

                    context.ApplicationSettings.Add(setting);
                }
                else
                {
                    if (description != null)
                    {
                        setting.Description = description;
                    }

                    // Writes only StringValue; a null value is stored as null and keeps the row.
                    setting.StringValue = value;
                }

                context.SaveChanges();

                // Returns the stored string, which is null when a null value was passed.
                return setting.StringValue;
            }
        }

        /// <summary>
        /// Gets an application bool setting.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="defaultValue">Default value to use when nothing we can decode was found</param>
        /// <returns>Value of setting</returns>
        public virtual bool GetApplicationBoolSetting(Guid applicationIdentifier, string settingKey, bool defaultValue)
        {
            // The typed getters read only the empty category and do not load the related
            // application.
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                ApplicationSetting setting = context.ApplicationSettings.FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // The default is returned when no row matches or the row's BoolValue is null. For
                // example, a row holding only IntValue 5 yields defaultValue here.
                return setting != null && setting.BoolValue != null ? setting.BoolValue.Value : defaultValue;
            }
        }

        /// <summary>
        /// Gets an application int setting.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="defaultValue">Default value to use when nothing we can decode was found</param>
        /// <returns>Value of setting</returns>
        public virtual int GetApplicationIntSetting(Guid applicationIdentifier, string settingKey, int defaultValue)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                ApplicationSetting setting = context.ApplicationSettings.FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // A missing row or a null IntValue returns the default, even when the row holds a
                // value in another column.
                return setting != null && setting.IntValue != null ? setting.IntValue.Value : defaultValue;
            }
        }

        /// <summary>
        /// Gets an application DateTime setting.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="defaultValue">Default value to use when nothing we can decode was found</param>
        /// <returns>Value of setting</returns>
        public virtual DateTime GetApplicationDateTimeSetting(Guid applicationIdentifier, string settingKey, DateTime defaultValue)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                ApplicationSetting setting = context.ApplicationSettings.FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // The caller's default covers both a missing row and a row whose DateTimeValue is
                // null.
                return setting != null && setting.DateTimeValue != null ? setting.DateTimeValue.Value : defaultValue;
            }
        }

        /// <summary>
        /// Gets an application TimeSpan setting.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="defaultValue">Default value to use when nothing we can decode was found</param>
        /// <returns>Value of setting</returns>
        public virtual TimeSpan GetApplicationTimeSpanSetting(Guid applicationIdentifier, string settingKey, TimeSpan defaultValue)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                ApplicationSetting setting = context.ApplicationSettings.FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // The caller's default covers both a missing row and a row whose TimeSpanValue is
                // null.
                return setting != null && setting.TimeSpanValue != null ? setting.TimeSpanValue.Value : defaultValue;
            }
        }

        /// <summary>
        /// Gets an application string setting.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <param name="defaultValue">Default value to use when nothing we can decode was found</param>
        /// <returns>Value of setting</returns>
        public virtual string GetApplicationStringSetting(Guid applicationIdentifier, string settingKey, string defaultValue)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                ApplicationSetting setting = context.ApplicationSettings.FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // A stored empty string is returned as is; only a missing row or a null
                // StringValue gives the default.
                return setting == null || setting.StringValue == null ? defaultValue : setting.StringValue;
            }
        }

        /// <summary>
        /// Gets the description of the given application setting
        /// </summary>
        public virtual string GetApplicationSettingDescription(Guid applicationIdentifier, string settingKey)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                // The null-conditional operator turns a missing row into a null result instead of
                // an exception; a row without a description also gives null.
                return context.ApplicationSettings.FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase))?.Description;
            }
        }

        /// <summary>
        /// Deletes an application setting
        /// </summary>
        public virtual void DeleteApplicationSetting(Guid applicationIdentifier, string settingKey)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                ApplicationSetting setting = context.ApplicationSettings.FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));

                // Deleting a setting that does not exist is a no-op and does not call SaveChanges.
                if (setting == null)
                {
                    return;
                }

                // The row is tracked by the query above, so marking it Deleted makes SaveChanges
                // remove it.
                context.Entry(setting).State = EntityState.Deleted;

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Gets an application setting.
        /// </summary>
        /// <param name="applicationIdentifier">Application identifier</param>
        /// <param name="settingKey">Setting key</param>
        /// <returns>Setting</returns>
        public virtual ApplicationSetting GetApplicationSetting(Guid applicationIdentifier, string settingKey)
        {
            string theCategoryKey = string.Empty;

            using (Context context = new Context(this.connectionString))
            {
                // Returns the store entity itself rather than a contract, with its application
                // loaded by Include so it is available after the context is disposed; null when
                // nothing matches.
                return context.ApplicationSettings.Include(a => a.Application).FirstOrDefault(
                    s => s.ApplicationIdentifier == applicationIdentifier &&
                    s.CategoryKey.Equals(theCategoryKey, InvariantCultureIgnoreCase) &&
                    s.SettingKey.Equals(settingKey, InvariantCultureIgnoreCase));
            }
        }

        /// <summary>
        /// Gets application settings.
        /// </summary>
        /// <returns>Settings</returns>
        public virtual IEnumerable<ApplicationSetting> GetApplicationSettings(Guid? appIdentifier)
        {
            using (Context context = new Context(this.connectionString))
            {
                // With a null identifier the filter is always true and every application's
                // settings are returned; otherwise only that application's, with each related
                // application loaded.
                return context.ApplicationSettings.Include(a => a.Application).Where(a => !appIdentifier.HasValue || a.ApplicationIdentifier == appIdentifier).ToList();
            }
        }
        #endregion

        #region Application categories

        /// <summary>
        /// Gets application setting categories.
        /// </summary>
        /// <returns>Categories</returns>
        public virtual IEnumerable<ApplicationSettingCategory> GetApplicationSettingCategories(Guid? appIdentifier)
        {
            using (Context context = new Context(this.connectionString))
            {
                // Same filtering rule as GetApplicationSettings; each category's Parent is loaded,
                // and rows are ordered by ParentId before being listed.
                return context.ApplicationSettingCategories.Include(a => a.Parent).Where(a => !appIdentifier.HasValue || a.ApplicationIdentifier == appIdentifier).OrderBy(a => a.ParentId).ToList();
            }
        }

        #endregion

        /// <summary>
        /// Gets the module(s) in any site with a specific role.
        /// </summary>
        /// <param name="siteId">Site identifier</param>
        /// <param name="role">Role</param>
        public virtual IEnumerable<ModuleDataContract> GetModulesWithCapabilityByRole(int siteId, RoleKeySpec role)
        {
            // Stays null unless the role is handled below and at least one module matches, so
            // callers must handle null rather than an empty sequence.
            IEnumerable<ModuleDataContract> queryResult = null;

            using (Context context = new Context(this.connectionString))
            {
                // Only the message-groups role is handled; any other role returns null without
                // querying.
                if (role == RoleKeys.MessageGroups)
                {
                    // Selects capabilities in the given site whose module API has at least one
                    // sequential, broadcast or multicast messaging group, and projects each to its
                    // module.
                    var query = context.Capabilities
                        .Where(item => (
                        item.ModuleApi.SequentialMessagingGroup.Count > 0 ||
                        item.ModuleApi.BroadcastMessagingGroup.Count > 0 ||
                        item.ModuleApi.MulticastMessagingGroup.Count > 0) &&
                        item.Module.Site.Id == siteId)
                        .Select(item => item.Module);

                    // Any() runs one store query and ToList a second one; the modules are
                    // converted in memory, and when nothing matches the result is null.
                    queryResult = query.Any() ? query.ToList().Select(item =>
                    {
                        return ModuleConverter.Convert(item);
                    }).ToList() : null;
                }
            }

            return queryResult;
        }

        /// <summary>
        /// Gets the module (if any) with the messaging group admin role in a specific site.
        /// </summary>
        /// <param name="siteId">Site identifier</param>
        /// <returns>The module</returns>
        public virtual ModuleDataContract GetMessagingGroupAdminModuleBySite(int siteId)
        {
            // Looks up by the message-groups role key through GetModuleWithUniqueRole and returns
            // a single module, unlike GetModulesWithCapabilityByRole, which returns a list.
            return this.GetModuleWithUniqueRole(siteId, RoleKeys.MessageGroups.Key);
        }
    }
}
