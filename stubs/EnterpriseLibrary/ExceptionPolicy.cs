// Stand-in for the Enterprise Library exception handling block: policies pick the entry of the nearest exception type and run its handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        private static readonly object Sync = new object();
        private static ExceptionManager exceptionManager;

        public static void SetExceptionManager(ExceptionManager exceptionManager, bool throwIfSet = true)
        {
            lock (Sync)
            {
                if (throwIfSet && ExceptionPolicy.exceptionManager != null)
                {
                    throw new InvalidOperationException("The exception manager has already been set.");
                }

                ExceptionPolicy.exceptionManager = exceptionManager;
            }
        }

        /// <summary>
        /// Returns true when the caller should throw: exceptionToThrow, or the original exception
        /// again when that is null.
        /// </summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName, out Exception exceptionToThrow)
        {
            var manager = exceptionManager ?? throw new InvalidOperationException("No exception manager has been set.");
            return manager.HandleException(exceptionToHandle, policyName, out exceptionToThrow);
        }
    }

    public class ExceptionPolicyFactory
    {
        private readonly DictionaryConfigurationSource configurationSource;

        public ExceptionPolicyFactory(DictionaryConfigurationSource configurationSource)
        {
            this.configurationSource = configurationSource;
        }

        public ExceptionManager CreateManager()
        {
            configurationSource.Sections.TryGetValue(ExceptionHandlingSettings.SectionName, out var settings);
            return new ExceptionManager(((ExceptionHandlingSettings)settings)?.Policies ?? new Dictionary<string, ExceptionPolicyDefinition>());
        }
    }

    public class ExceptionManager
    {
        private readonly Dictionary<string, ExceptionPolicyDefinition> policies;

        internal ExceptionManager(Dictionary<string, ExceptionPolicyDefinition> policies)
        {
            this.policies = policies.ToDictionary(p => p.Key, p => new ExceptionPolicyDefinition(p.Value));
        }

        public bool HandleException(Exception exceptionToHandle, string policyName, out Exception exceptionToThrow)
        {
            if (!policies.TryGetValue(policyName, out var policy))
            {
                throw new ArgumentException($"The exception policy '{policyName}' is not configured.", nameof(policyName));
            }

            exceptionToThrow = null;
            var type = exceptionToHandle.GetType();
            while (type != null && !policy.ContainsKey(type))
            {
                type = type.BaseType;
            }

            if (type == null)
            {
                // No entry for this exception: the caller rethrows it.
                return true;
            }

            var entry = policy[type];
            var handlingInstanceId = Guid.NewGuid();
            var exception = exceptionToHandle;
            foreach (var handler in entry.Handlers)
            {
                exception = handler.HandleException(exception, handlingInstanceId);
            }

            if (entry.ThrowNewException)
            {
                exceptionToThrow = exception;
            }

            // This stub always returns true once an entry matched, with exceptionToThrow left null
            // unless ThrowNewException is set. Enterprise Library returns false for an entry whose
            // post-handling action is None, telling the caller not to rethrow.
            return true;
        }
    }

    internal sealed class ExceptionHandlingSettings
    {
        public const string SectionName = "exceptionHandling";

        public Dictionary<string, ExceptionPolicyDefinition> Policies { get; } = new Dictionary<string, ExceptionPolicyDefinition>();
    }

    internal sealed class ExceptionPolicyDefinition : Dictionary<Type, ExceptionPolicyEntry>
    {
        public ExceptionPolicyDefinition()
        {
        }

        public ExceptionPolicyDefinition(IDictionary<Type, ExceptionPolicyEntry> entries)
            : base(entries)
        {
        }
    }

    internal sealed class ExceptionPolicyEntry
    {
        public List<FaultContractExceptionHandler> Handlers { get; } = new List<FaultContractExceptionHandler>();

        public bool ThrowNewException { get; set; }
    }

    internal sealed class FaultContractExceptionHandler
    {
        private readonly Type faultContractType;
        private readonly string faultContractMessage;

        public FaultContractExceptionHandler(Type faultContractType, string faultContractMessage)
        {
            this.faultContractType = faultContractType;
            this.faultContractMessage = faultContractMessage;
        }

        public Dictionary<string, string> PropertyMappings { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Fault properties without a mapping take the exception property of the same name.
        /// </summary>
        public Exception HandleException(Exception exception, Guid handlingInstanceId)
        {
            var fault = Activator.CreateInstance(faultContractType);
            foreach (var property in faultContractType.GetProperties().Where(p => p.CanWrite))
            {
                if (!PropertyMappings.TryGetValue(property.Name, out var source))
                {
                    source = property.Name;
                }

                if (source == "{Guid}")
                {
                    property.SetValue(fault, handlingInstanceId);
                    continue;
                }

                var sourceProperty = exception.GetType().GetProperty(source);
                if (sourceProperty != null && property.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    property.SetValue(fault, sourceProperty.GetValue(exception));
                }
            }

            // This stub puts the configured message into the FaultReason unchanged. Enterprise
            // Library's fault contract handler first replaces {handlingInstanceID} in it with the
            // handling instance id.
            return (Exception)Activator.CreateInstance(typeof(FaultException<>).MakeGenericType(faultContractType), fault, new FaultReason(faultContractMessage));
        }
    }
}
