/*
 * Reads and controls IIS sites and application pools through Microsoft.Web.Administration, which
 * is loaded at run time from the system inetsrv folder and used through reflection. The
 * constructor resolves the needed types and PropertyInfo objects once and creates a single
 * ServerManager that every public method shares. Each query enumerates the Sites or
 * ApplicationPools collection, filters sites by exact, case-sensitive name, and reads bindings,
 * applications, virtual directories or state through the cached properties. GetSecureBinding
 * reduces a site's https bindings to the values stored in SiteData. StartIisSite is the only
 * method that changes server state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Microsoft.Web.Administration;

namespace Ascom.Unite.Installer.Unite.Common
{
    public class IisHelper
    {
        #region Nested Data classes

        /// <summary>
        /// Immutable snapshot of one site, returned by GetSites and GetSite. The two-argument
        /// constructor leaves the binding values at their defaults: false, null, 0 and false.
        /// </summary>
        public struct SiteData
        {
            public SiteData(String name, String id)
                : this()
            {
                Name = name;
                Id = id;
            }

            /// <summary>
            /// The last four arguments come from the GetSecureBinding tuple in this order:
            /// HasSslBinding, CertificateThumbprint, Port, AllAssigned.
            /// </summary>
            public SiteData(String name, String id, Boolean hasSslBinding, String certificateThumbprint, Int32 port, Boolean allAssigned)
                : this(name, id)
            {
                HasSslBinding = hasSslBinding;
                CertificateThumbprint = certificateThumbprint;
                Port = port;
                AllAssigned = allAssigned;
            }

            public String Name { get; private set; }
            public String Id { get; private set; }

            public String CertificateThumbprint { get; private set; }

            public Boolean HasSslBinding { get; private set; }

            public Int32 Port { get; private set; }
            public Boolean AllAssigned { get; private set; }
        }

        /// <summary>
        /// Used only inside GetPools, to carry a pool name before it is copied into the result
        /// collection.
        /// </summary>
        private struct ApplicationPoolData
        {
            public ApplicationPoolData(String name)
                : this()
            {
                Name = name;
            }

            public String Name { get; private set; }
        }
        #endregion
        /// <summary>
        /// Environment.SystemDirectory is normally C:\Windows\system32, which gives
        /// C:\Windows\system32\inetsrv\Microsoft.Web.Administration.dll.
        /// </summary>
        private readonly String path;
        private readonly Assembly webAdminAssembly;
        private readonly Type serverManagerType;
        private readonly PropertyInfo sitesProperty;
        private readonly Type siteType;
        private readonly PropertyInfo siteNameProperty;
        private readonly PropertyInfo siteIdProperty;
        private readonly PropertyInfo siteBindingsProperty;
        private readonly Type bindingType;
        private readonly PropertyInfo bindingProtocolProperty;
        private readonly PropertyInfo bindingCertificateHashProperty;
        private readonly PropertyInfo bindingEndpointProperty;
        /// <summary>
        /// One ServerManager instance, created in the constructor and used by every method for the
        /// lifetime of this helper.
        /// </summary>
        private readonly object serverManager;
        private readonly PropertyInfo bindingHostProperty;
        private readonly PropertyInfo nameProperty;
        private readonly PropertyInfo appPoolProperty;
        private readonly Type applicationPoolType;

        private readonly PropertyInfo siteApplicationsProperty;
        /// <summary>
        /// Holds the Path property of Application. GetVirtualDirectories compares it with "/" to
        /// find the root application.
        /// </summary>
        private readonly PropertyInfo applicationsProperty;
        private readonly PropertyInfo virtualDirectoriesProperty;
        private readonly PropertyInfo vdPhysicalPathProperty;
        private readonly PropertyInfo vdPathProperty;
        private readonly PropertyInfo siteStateProperty;

        /// <summary>
        /// All loading and reflection lookups happen here, so a missing DLL makes the constructor
        /// throw instead of a later query. Assembly.GetType returns null for an unknown type name,
        /// and the next GetProperty call on that null then throws NullReferenceException.
        /// </summary>
        public IisHelper()
        {
            // Make the reference
            path = $"{Environment.SystemDirectory}\\inetsrv\\Microsoft.Web.Administration.dll";
            webAdminAssembly = Assembly.LoadFrom(path);

            // ServerManager properties
            serverManagerType = webAdminAssembly.GetType("Microsoft.Web.Administration.ServerManager");
            sitesProperty = serverManagerType.GetProperty("Sites");
            appPoolProperty = serverManagerType.GetProperty("ApplicationPools");

            // ApplicationPool
            applicationPoolType = webAdminAssembly.GetType("Microsoft.Web.Administration.ApplicationPool");
            nameProperty = applicationPoolType.GetProperty("Name");

            // Site properties
            siteType = webAdminAssembly.GetType("Microsoft.Web.Administration.Site");
            siteNameProperty = siteType.GetProperty("Name");
            siteIdProperty = siteType.GetProperty("Id");
            siteBindingsProperty = siteType.GetProperty("Bindings");
            siteApplicationsProperty = siteType.GetProperty("Applications");
            siteStateProperty = siteType.GetProperty("State");

            // Binding properties
            bindingType = webAdminAssembly.GetType("Microsoft.Web.Administration.Binding");
            bindingProtocolProperty = bindingType.GetProperty("Protocol");
            bindingCertificateHashProperty = bindingType.GetProperty("CertificateHash");
            bindingEndpointProperty = bindingType.GetProperty("EndPoint");
            bindingHostProperty = bindingType.GetProperty("Host");

            // Application properties
            var applicationType = webAdminAssembly.GetType("Microsoft.Web.Administration.Application");
            applicationsProperty = applicationType.GetProperty("Path");
            virtualDirectoriesProperty = applicationType.GetProperty("VirtualDirectories");

            // VirtualDirectory properties
            var virtualDirectoryType = webAdminAssembly.GetType("Microsoft.Web.Administration.VirtualDirectory");
            vdPhysicalPathProperty = virtualDirectoryType.GetProperty("PhysicalPath");
            vdPathProperty = virtualDirectoryType.GetProperty("Path");

            // Constructors
            serverManager = Activator.CreateInstance(serverManagerType);
        }
        
        /// <summary>
        /// Evaluated lazily: the reflection calls run each time the caller enumerates the result,
        /// not when GetSites returns. Each site passes through a chain of anonymous wrappers that
        /// add, in turn, its name, its id as a string, its Bindings collection and the
        /// GetSecureBinding tuple. That nesting is why the final projection reaches the name as
        /// c.c.c.c.name.
        /// </summary>
        public IEnumerable<SiteData> GetSites()
        {
            return ((IEnumerable)sitesProperty.GetValue(serverManager, null))
                   .Cast<Object>()
                   .Select(webSite => new
                                      {
                                          webSite,
                                          name = siteNameProperty.GetValue(webSite, null).ToString()
                                      })
                   .Select(c => new
                                {
                                    c,
                                    id = siteIdProperty.GetValue(c.webSite, null).ToString()
                                })
                   .Select(c => new
                                {
                                    c,
                                    bindings = siteBindingsProperty.GetValue(c.c.webSite, null)
                                })
                   .Select(c => new
                                {
                                    c,
                                    bindingInfo = GetSecureBinding((IEnumerable)c.bindings, bindingProtocolProperty, bindingCertificateHashProperty, bindingEndpointProperty)
                                })
                   .Select(c => new SiteData(c.c.c.c.name, c.c.c.id, c.bindingInfo.Item1, c.bindingInfo.Item2, c.bindingInfo.Item3, c.bindingInfo.Item4));
        }

        /// <summary>
        /// Throws ArgumentNullException for a null name, and First throws InvalidOperationException
        /// when no site has exactly that name. The returned Name is the argument itself, which
        /// equals the matched site's name because the comparison is exact.
        /// </summary>
        public SiteData GetSite(String siteName)
        {
            if (siteName == null)
                throw new ArgumentNullException(nameof(siteName));

            return ((IEnumerable)sitesProperty.GetValue(serverManager, null))
                   .Cast<Object>()
                   .Where(webSite => siteNameProperty.GetValue(webSite, null).ToString() == siteName)
                   .Select(webSite => new
                                      {
                                          webSite,
                                          id = siteIdProperty.GetValue(webSite, null).ToString()
                                      })
                   .Select(t => new
                                {
                                    t,
                                    bindings = siteBindingsProperty.GetValue(t.webSite, null)
                                })
                   .Select(t => new
                                {
                                    t,
                                    bindingInfo = GetSecureBinding((IEnumerable)t.bindings, bindingProtocolProperty, bindingCertificateHashProperty, bindingEndpointProperty)
                                })
                   .Select(t => new SiteData(siteName, t.t.t.id, t.bindingInfo.Item1, t.bindingInfo.Item2, t.bindingInfo.Item3, t.bindingInfo.Item4))
                   .First();
        }

        /// <summary>
        /// Returns null when no site matches, because FirstOrDefault yields null and ?. skips
        /// bindingInfo. For a match it returns the private GetHost result: the Host of the site's
        /// last binding, or an empty string when the site has no bindings.
        /// </summary>
        public String GetHost(String siteName)
        {
            return ((IEnumerable)sitesProperty.GetValue(serverManager, null))
                   .Cast<Object>()
                   .Where(webSite => siteNameProperty.GetValue(webSite, null).ToString() == siteName)
                   .Select(webSite => new
                                      {
                                          webSite,
                                          id = siteIdProperty.GetValue(webSite, null).ToString()
                                      })
                   .Select(t => new
                                {
                                    t,
                                    bindings = siteBindingsProperty.GetValue(t.webSite, null)
                                })
                   .Select(t => new
                                {
                                    t,
                                    bindingInfo = GetHost((IEnumerable)t.bindings, bindingHostProperty)
                                })
                   .ToList()
                   .FirstOrDefault()
                   ?.bindingInfo;
        }

        /// <summary>
        /// Returns a new collection with every application pool name, in the order ServerManager
        /// lists them. It is empty when there are no pools.
        /// </summary>
        public ObservableCollection<String> GetPools()
        {
            var list = ((IEnumerable)appPoolProperty.GetValue(serverManager, null))
                   .Cast<Object>()
                   .Select(webSite => new
                                      {
                                          webSite,
                                          name = nameProperty.GetValue(webSite, null).ToString()
                                      })
                   .Select(c => new ApplicationPoolData(c.name));

            var poolList = new ObservableCollection<String>();
            // A query that is not already a list is materialized here, so the reflection calls run
            // once rather than again for Any and again for the copy.
            var applicationPoolDatas = list as IList<ApplicationPoolData> ?? list.ToList();
            if (applicationPoolDatas.Any()) 
                poolList.AddRange(applicationPoolDatas.Select(x => x.Name));

            return poolList;
        }

        /// <summary>
        /// Finds the physical path of the "/" virtual directory in the "/" application of the named
        /// site. It returns String.Empty when no site matches or the site has no root application.
        /// It returns null when the root application has no "/" virtual directory, because
        /// FirstOrDefault then gives null.
        /// </summary>
        public String GetSitePath(String siteName)
        {
            String path = String.Empty;

            // ToList runs the query for every site with that name, and only the first match's
            // collection is used.
            IEnumerable virtualDirectories = ((IEnumerable)sitesProperty.GetValue(serverManager, null))
                                              .Cast<Object>()
                                              .Where(webSite => siteNameProperty.GetValue(webSite, null).ToString() == siteName)
                                              .Select(webSite => new
                                                                 {
                                                                     webSite,
                                                                     id = siteIdProperty.GetValue(webSite, null).ToString()
                                                                 })
                                              .Select(t => new
                                                           {
                                                               t,
                                                               applications = siteApplicationsProperty.GetValue(t.webSite, null)
                                                           })
                                              .Select(t => new
                                                           {
                                                               t,
                                                               virtualDirectories = GetVirtualDirectories((IEnumerable)t.applications, applicationsProperty)
                                                           })
                                              .ToList()
                                              .FirstOrDefault()
                                              ?.virtualDirectories;

            if (virtualDirectories != null)
                path = virtualDirectories
                       .Cast<Object>()
                       .Where(vd => vdPathProperty.GetValue(vd, null).ToString() == "/")
                       .Select(vd => new
                                     {
                                         vd,
                                         physicalPath = vdPhysicalPathProperty.GetValue(vd, null).ToString()
                                     })
                       .ToList()
                       .FirstOrDefault()
                       ?.physicalPath;
            return path;
        }

        /// <summary>
        /// Reads the site's State and compares its ToString text, so only the states named Started
        /// and Starting count as running. When no site has that name, status stays null and the
        /// method also returns true.
        /// </summary>
        public Boolean IsSiteRunning(String siteName)
        {
            String status = ((IEnumerable)sitesProperty.GetValue(serverManager, null))
                            .Cast<Object>()
                            .Where(webSite => siteNameProperty.GetValue(webSite, null).ToString() == siteName)
                            .Select(webSite => new
                                               {
                                                   webSite,
                                                   id = siteIdProperty.GetValue(webSite, null).ToString()
                                               })
                            .Select(t => new
                                         {
                                             t,
                                             state = siteStateProperty.GetValue(t.webSite, null)
                                         })
                            .ToList()
                            .FirstOrDefault()
                            ?.state
                            .ToString();

            return status == null || status.Equals("Started") || status.Equals("Starting");
        }

        /// <summary>
        /// Calls Start on the reflected Site object through dynamic dispatch. Every exception is
        /// swallowed, including the InvalidOperationException from First for an unknown name, so
        /// callers get no signal when the start fails.
        /// </summary>
        public void StartIisSite(String siteName)
        {
            try
            {
                Object site = ((IEnumerable)sitesProperty.GetValue(serverManager, null))
                                 .Cast<Object>()
                                 .Where(webSite => siteNameProperty.GetValue(webSite, null).ToString() == siteName)
                                 .First();

                dynamic dynWebSite = site;
                dynWebSite.Start();
            }
            catch (Exception)
            {
            }
        }

        #region Private stuff

        /// <summary>
        /// Overwrites host for every binding, so the result is the Host of the last binding. For
        /// example, bindings with hosts "a" and "" give "". A null bindings argument gives the
        /// empty default.
        /// </summary>
        private String GetHost(IEnumerable bindings, PropertyInfo bindingHost)
        {
            String host = string.Empty;

            if (bindings != null)
                if (bindingHost != null)
                    foreach (Object binding in bindings)
                        host = bindingHostProperty.GetValue(binding, null).ToString();

            return host;
        }

        /// <summary>
        /// Returns the VirtualDirectories collection of the application whose Path equals "/", or
        /// null when there is none. If several applications match, the last one is returned.
        /// </summary>
        private IEnumerable GetVirtualDirectories(IEnumerable applications, PropertyInfo propertyInfo)
        {
            IEnumerable result = null;
            foreach (Object app in applications
                                             .Cast<Object>()
                                             .Where(app => applicationsProperty.GetValue(app, null).Equals("/")))
                result = (IEnumerable)virtualDirectoriesProperty.GetValue(app, null);

            return result;
        }

        /// <summary>
        /// Only https bindings change the result. The first one sets isSslEnabled, and each later
        /// one overwrites port and allAssigned, so those describe the last https binding. A site
        /// without https gives (false, "", 0, false). If bindings or either of the protocol and
        /// hash properties is null, the loop is skipped and the same defaults are returned.
        /// </summary>
        private Tuple<Boolean, String, Int32, Boolean> GetSecureBinding(IEnumerable bindings, PropertyInfo bindingProtProp, PropertyInfo bindingCertHashProp, PropertyInfo bindingEndpointProp)
        {
            StringBuilder buffer = new StringBuilder();
            Boolean isSslEnabled = false;
            Int32 port = 0;
            Boolean allAssigned = false;
            if (bindings != null )
                if (bindingProtProp != null && bindingCertHashProp != null)
                    foreach (Object binding in bindings)
                    {
                        Object protocol = bindingProtProp.GetValue(binding, null);
                        if (protocol != null && protocol.ToString() == "https")
                        {
                            isSslEnabled = true;
                            // The EndPoint value is cast to IPEndPoint, and its Port supplies the
                            // port, for example 443.
                            IPEndPoint endpoint = (IPEndPoint)bindingEndpointProp.GetValue(binding, null);
                            port = endpoint.Port;
                            // True only for the IPv4 any-address, which IIS shows as All
                            // Unassigned. A binding on a specific IP, or on the IPv6 any-address
                            // "::", gives false.
                            allAssigned = endpoint.Address.ToString() == "0.0.0.0";
                            Object hash = bindingCertHashProp.GetValue(binding, null);
                            // The buffer is cleared for each https binding that carries a hash, so
                            // the thumbprint comes from the last such binding.
                            if (hash != null)
                            {
                                buffer.Clear();
                                // Each byte becomes two uppercase hex digits, so bytes 0x0A, 0xFF
                                // give "0AFF". This is the usual text form of a certificate
                                // thumbprint.
                                foreach (var by in (byte[])hash)
                                    buffer.AppendFormat("{0:X2}", by);
                            }
                        }
                    }
            return new Tuple<Boolean, String, Int32, Boolean>(isSslEnabled, buffer.ToString(), port, allAssigned);
        }

        #endregion
    }
}
