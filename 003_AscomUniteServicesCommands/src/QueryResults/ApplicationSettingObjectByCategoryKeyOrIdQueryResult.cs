/*
 * Result that holds a single value typed only as object, so it can carry a setting object of any
 * kind.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ApplicationSettingObjectByCategoryKeyOrIdQueryResult : QueryResult
    {
        [DataMember]
        public object Object { get; set; }
    }
}
