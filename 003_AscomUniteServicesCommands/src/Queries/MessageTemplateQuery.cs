/*
 * A query with no fields whose ToString returns just the type name.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class MessageTemplateQuery : Query
    {
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
