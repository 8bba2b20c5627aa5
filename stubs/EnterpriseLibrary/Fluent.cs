// Stand-in for the Enterprise Library fluent exception-handling configuration: the steps this code base calls.
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Fluent;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Fluent
{
    public interface IExceptionConfigurationGivenPolicyWithName
    {
        IExceptionConfigurationForExceptionType GivenPolicyWithName(string name);
    }

    public interface IExceptionConfigurationForExceptionType
    {
        IExceptionConfigurationAddExceptionHandlers ForExceptionType<TException>() where TException : Exception;

        IExceptionConfigurationAddExceptionHandlers ForExceptionType(Type exceptionType);
    }

    public interface IExceptionConfigurationAddExceptionHandlers
    {
        /// <summary>
        /// Ends the entry: the exception left by its handlers is the one to throw.
        /// </summary>
        IExceptionConfigurationForExceptionType ThenThrowNewException();
    }

    public interface IExceptionConfigurationWcfShieldingProvider : IExceptionConfigurationAddExceptionHandlers
    {
        /// <summary>
        /// Fills a fault property from an exception property, or from the handling instance id
        /// when the source is "{Guid}".
        /// </summary>
        IExceptionConfigurationWcfShieldingProvider MapProperty(string faultContractProperty, string source);
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public static class WcfExceptionShieldingConfigurationExtensions
    {
        /// <summary>
        /// Replaces the exception with a FaultException of the given fault contract type.
        /// </summary>
        public static IExceptionConfigurationWcfShieldingProvider ShieldExceptionForWcf(this IExceptionConfigurationAddExceptionHandlers context, Type faultContractType, string faultContractMessage)
        {
            return ((ExceptionConfigurationBuilder)context).AddShielding(new FaultContractExceptionHandler(faultContractType, faultContractMessage));
        }
    }

    internal sealed class ExceptionConfigurationBuilder : IExceptionConfigurationGivenPolicyWithName, IExceptionConfigurationForExceptionType, IExceptionConfigurationWcfShieldingProvider
    {
        private readonly ExceptionHandlingSettings settings;
        private ExceptionPolicyDefinition policy;
        private ExceptionPolicyEntry entry;
        private FaultContractExceptionHandler shielding;

        public ExceptionConfigurationBuilder(ExceptionHandlingSettings settings)
        {
            this.settings = settings;
        }

        public IExceptionConfigurationForExceptionType GivenPolicyWithName(string name)
        {
            if (!settings.Policies.TryGetValue(name, out policy))
            {
                settings.Policies[name] = policy = new ExceptionPolicyDefinition();
            }

            return this;
        }

        public IExceptionConfigurationAddExceptionHandlers ForExceptionType<TException>() where TException : Exception
        {
            return ForExceptionType(typeof(TException));
        }

        public IExceptionConfigurationAddExceptionHandlers ForExceptionType(Type exceptionType)
        {
            // Any Type is accepted here, and a second call for the same type replaces its earlier
            // entry; Enterprise Library rejects a type that does not derive from Exception.
            policy[exceptionType] = entry = new ExceptionPolicyEntry();
            return this;
        }

        public IExceptionConfigurationForExceptionType ThenThrowNewException()
        {
            entry.ThrowNewException = true;
            return this;
        }

        public IExceptionConfigurationWcfShieldingProvider MapProperty(string faultContractProperty, string source)
        {
            shielding.PropertyMappings[faultContractProperty] = source;
            return this;
        }

        internal IExceptionConfigurationWcfShieldingProvider AddShielding(FaultContractExceptionHandler handler)
        {
            entry.Handlers.Add(shielding = handler);
            return this;
        }
    }
}
