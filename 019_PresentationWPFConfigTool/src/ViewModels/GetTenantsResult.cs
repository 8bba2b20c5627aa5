/*
 * Data classes for a tenant query answer, filled by Newtonsoft.Json from the JSON text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Presentation.WPF.ConfigTool.ViewModels
{
    /// <summary>
    /// Answer of the tenant GraphQL query: data.tenants[].{name, settings[].{settingKey, value}}.
    /// </summary>
    public class GetTenantsResult
    {
        public TenantsData Data { get; set; }

        /// <summary>
        /// Newtonsoft matches JSON names to these properties without regard to case. Malformed JSON
        /// throws.
        /// </summary>
        public static GetTenantsResult FromJson(string json)
        {
            // If the JSON has no data object, Data is null.
            return JsonConvert.DeserializeObject<GetTenantsResult>(json);
        }
    }

    public class TenantsData
    {
        /// <summary>
        /// When the JSON lacks the array, the list stays empty instead of becoming null.
        /// </summary>
        public List<Tenant> Tenants { get; set; } = new List<Tenant>();
    }

    public class Tenant
    {
        public string Name { get; set; }

        /// <summary>
        /// The same applies to a tenant's settings.
        /// </summary>
        public List<Setting> Settings { get; set; } = new List<Setting>();
    }

    public class Setting
    {
        public string SettingKey { get; set; }

        public string Value { get; set; }
    }
}
