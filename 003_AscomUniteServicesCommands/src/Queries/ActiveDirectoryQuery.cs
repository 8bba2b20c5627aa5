/*
 * Query with no fields whose ToString returns the runtime type name, including for subclasses.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    using DataContracts;

    [DataContract]
    public class ActiveDirectoryQuery : Query
    {
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
