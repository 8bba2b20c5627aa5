/*
 * Result that returns the keys of an application setting category's children as plain strings.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ApplicationSettingCategoryChildrenQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<string> CategoryKeys { get; set; }
    }
}
