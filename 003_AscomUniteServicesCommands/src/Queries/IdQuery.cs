/*
 * An abstract base that wraps the given integer ids into a single IdFilter, keeping the params
 * array itself.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public abstract class IdQuery : Query<IdFilter>
    {
        protected IdQuery(params int[] ids)
        {
            Filters = new[] { new IdFilter { Ids = ids } };
        }
    }
}
