// Stand-in for the Common Service Locator library (Microsoft.Practices.ServiceLocation 1.x): the members this code base calls.
namespace Microsoft.Practices.ServiceLocation
{
    using System;

    /// <summary>
    /// Resolves services from whatever container the application hands in.
    /// </summary>
    public interface IServiceLocator
    {
        object GetInstance(Type serviceType);

        object GetInstance(Type serviceType, string key);

        TService GetInstance<TService>();

        TService GetInstance<TService>(string key);
    }

    /// <summary>
    /// Thrown when a service cannot be resolved.
    /// </summary>
    public class ActivationException : Exception
    {
        public ActivationException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Holds the application-wide locator provider.
    /// </summary>
    public static class ServiceLocator
    {
        private static Func<IServiceLocator> currentProvider;

        /// <summary>
        /// The locator of the provider set, or null while none is set.
        /// </summary>
        public static IServiceLocator Current => currentProvider?.Invoke();

        public static bool IsLocationProviderSet => currentProvider != null;

        public static void SetLocatorProvider(Func<IServiceLocator> newProvider)
        {
            currentProvider = newProvider;
        }
    }
}
