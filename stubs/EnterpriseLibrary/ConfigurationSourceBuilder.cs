// Stand-in for the Enterprise Library configuration builder and source (not served): holds the exception policies built fluently.
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Fluent;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class ConfigurationSourceBuilder
    {
        private readonly ExceptionHandlingSettings settings = new ExceptionHandlingSettings();

        public IExceptionConfigurationGivenPolicyWithName ConfigureExceptionHandling()
        {
            return new ExceptionConfigurationBuilder(settings);
        }

        /// <summary>
        /// Puts the sections built so far into the source, replacing sections of the same name.
        /// </summary>
        public void UpdateConfigurationWithReplace(DictionaryConfigurationSource configurationSource)
        {
            configurationSource.Sections[ExceptionHandlingSettings.SectionName] = settings;
        }
    }

    public class DictionaryConfigurationSource
    {
        internal Dictionary<string, object> Sections { get; } = new Dictionary<string, object>();
    }
}
