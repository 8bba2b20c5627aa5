using System;
using System.Linq;
using System.Reflection;

namespace Ascom.Unite.Services
{
    using System.Configuration;
    using System.IO;

    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
    using System.ServiceModel;

    /// <summary>
    /// Provides resolving and loading of all services.
    /// </summary>
    public class ServiceFactory
    {
        private const string DefaultDll = "Ascom.Unite.Services.Implementation.dll";

        private static readonly object DataContractsAssemblyLock = new object();

        private static Assembly dataContractsAssembly;

        /// <summary>
        /// Gets the path to the platform services assemblies.
        /// </summary>
        private static string PlatformPath
        {
            get
            {
                string path = ConfigurationManager.AppSettings["PlatformPath"];
                // Values starting with "." are resolved against the AppDomain base directory.
                // Other values, and a missing setting (null), pass through unchanged.
                if (path != null && path.StartsWith("."))
                {
                    path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
                }
                return path;
            }
        }


        /// <summary>
        /// Resolves services from the Platform path and the services type.
        /// </summary>
        /// <typeparam name="T">the service type.</typeparam>
        /// <param name="isolationLevel">the service tx scope isolation level (default is inherited from the calling transaction scope).</param>
        /// <returns>the server resolved service instance.</returns>
        public static T CreateService<T>(
            TransactionIsolationLevelKind isolationLevel = TransactionIsolationLevelKind.InheritFromCaller)
        {
            // The class name comes from dropping the type name's first character. For example,
            // IUserService maps to Ascom.Unite.Services.Implementation.UserService, so T's name
            // needs a one-character prefix.
            return CreateService<T>("Ascom.Unite.Services.Implementation." + typeof(T).Name.Substring(1), isolationLevel);
        }

        /// <summary>
        /// Resolves services from the Platform path, <paramref name="serviceName"/> and <see cref="DefaultDll"/>.
        /// </summary>
        /// <typeparam name="T">the service type.</typeparam>
        /// <param name="serviceName">the service name.</param>
        /// <param name="isolationLevel">the service tx scope isolation level (default is inherited from the calling transaction scope).</param>
        /// <returns>the server resolved service instance.</returns>
        public static T CreateService<T>(
            string serviceName,
            TransactionIsolationLevelKind isolationLevel = TransactionIsolationLevelKind.InheritFromCaller)
        {
            return CreateService<T>(serviceName, DefaultDll, isolationLevel);
        }

        /// <summary>
        /// Resolves services from the Platform path, <paramref name="serviceName"/> and <paramref name="dllName"/>.
        /// </summary>
        /// <typeparam name="T">the service type.</typeparam>
        /// <param name="serviceName">the service name.</param>
        /// <param name="dllName">the dll name.</param>
        /// <param name="isolationLevel">the service tx scope isolation level (default is inherited from the calling transaction scope).</param>
        /// <returns>the server resolved service instance.</returns>
        public static T CreateService<T>(
            string serviceName,
            string dllName,
            TransactionIsolationLevelKind isolationLevel = TransactionIsolationLevelKind.InheritFromCaller)
        {
            T service = DoCreateService<T>(serviceName, dllName, PlatformPath);

            return TransactionProxy<T>.Create(service, isolationLevel);
        }

        /// <summary>
        /// function called in fault block catch to map exception to a fault exception and then throw
        /// </summary>
        /// <param name="exceptionToMap">given exception</param>
        /// <returns>mapped FaultException</returns>
        public static Exception MapExceptionToFaultException(Exception exceptionToMap)
        {
            var ex = ExceptionMapper.MapExceptionToServiceFault(exceptionToMap);
            // Builds FaultException<TDetail> from the mapped fault's runtime type. For example, a
            // mapped NotFoundFault becomes FaultException<NotFoundFault>, which clients can catch
            // by that detail type.
            var fault = Activator.CreateInstance(typeof(FaultException<>).MakeGenericType(ex.GetType()), ex);
            return (Exception)fault;
        }


        /// <summary>
        /// Resolves services from the application directory, <paramref name="serviceName"/> and <paramref name="dllName"/>.
        /// </summary>
        /// <typeparam name="T">the service type.</typeparam>
        /// <param name="serviceName">the service name.</param>
        /// <param name="dllName">the dll name.</param>
        /// <param name="isolationLevel">the service tx scope isolation level (default is inherited from the calling transaction scope).</param>
        /// <returns>the server resolved service instance.</returns>
        public static T CreateApplicationService<T>(
            string serviceName,
            string dllName,
            TransactionIsolationLevelKind isolationLevel = TransactionIsolationLevelKind.InheritFromCaller)
        {
            // This is the folder of the assembly that called this method, not of this assembly.
            string path = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
            T service = DoCreateService<T>(serviceName, dllName, path);

            return TransactionProxy<T>.Create(service, isolationLevel);
        }


        /// <summary>
        /// Resolves services from the <paramref name="path"/>, <paramref name="serviceName"/> and <paramref name="dllName"/>.
        /// </summary>
        /// <typeparam name="T">the service type.</typeparam>
        /// <param name="serviceName">the service name.</param>
        /// <param name="dllName">the dll name.</param>
        /// <param name="path">the service path.</param>
        /// <param name="isolationLevel">the service tx scope isolation level (default is inherited from the calling transaction scope).</param>
        /// <returns>the server resolved service instance.</returns>
        public static T CreateExternalService<T>(
            string serviceName,
            string dllName,
            string path,
            TransactionIsolationLevelKind isolationLevel = TransactionIsolationLevelKind.InheritFromCaller)
        {
            T service = DoCreateService<T>(serviceName, dllName, path);

            return TransactionProxy<T>.Create(service, isolationLevel);
        }

        /// <summary>
        /// Logic for service resolving, if not loaded will load from the given <paramref name="path"/> and <paramref name="dllName"/>.
        /// </summary>
        /// <typeparam name="T">the service type.</typeparam>
        /// <param name="serviceName">the service name.</param>
        /// <param name="dllName">the dll name.</param>
        /// <param name="path">the service path.</param>
        /// <returns>the server resolved service instance.</returns>
        private static T DoCreateService<T>(string serviceName, string dllName, string path)
        {
            // A null path falls back to the entry assembly's folder. When there is no entry
            // assembly, as under IIS, the bare dll name is used and LoadFrom resolves it against
            // the current directory.
            if (path == null)
            {
                if (Assembly.GetEntryAssembly() != null)
                {
                    path = Path.Combine(
                        Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
                        dllName);
                }
                else
                {
                    path = dllName;
                }
            }
            else
            {
                path = Path.Combine(path, dllName);
            }

            // An assembly that is already loaded is reused when its manifest module name equals
            // dllName exactly (case-sensitive). The computed path is then ignored.
            Assembly dataServicesAssembly =
                AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(
                    loadedAssembly => (loadedAssembly.ManifestModule.Name == dllName)) ??
                Assembly.LoadFrom(path);

            // GetType returns null for an unknown name, and CreateInstance then throws
            // ArgumentNullException. The type needs a public parameterless constructor, and the
            // cast throws InvalidCastException unless it implements T.
            return (T)Activator.CreateInstance(dataServicesAssembly.GetType(serviceName));
        }
    }
}
