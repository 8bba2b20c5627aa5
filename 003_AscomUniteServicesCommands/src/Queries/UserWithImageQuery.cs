/*
 * User query whose constructors all pass through to UserQuery, giving a distinct request type with
 * the same filters and flags.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class UserWithImageQuery : UserQuery
    {
        public UserWithImageQuery()
        {
        }

        public UserWithImageQuery(params UserFilter[] filters)
            : base(filters)
        {
        }

        public UserWithImageQuery(params int[] ids)
            : base(ids)
        {
        }

        /// <summary>
        /// Hides UserQuery.QueryByUserNames so the factory returns this type.
        /// </summary>
        public static new UserWithImageQuery QueryByUserNames(params string[] userNames) => new UserWithImageQuery(UserFilter.FilterByUserNames(userNames));
    }
}
