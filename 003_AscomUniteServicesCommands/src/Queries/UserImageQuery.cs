/*
 * User query that adds flags for including an image, a URL and all users. Its constructors pass
 * straight to UserQuery, so the ids form also sets IncludeHiddenUsers. The hiding QueryByUserNames
 * returns this type instead of a plain UserQuery.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class UserImageQuery : UserQuery
    {
        public UserImageQuery()
        {
        }

        public UserImageQuery(params UserFilter[] filters)
            : base(filters)
        {
        }

        public UserImageQuery(params int[] ids)
            : base(ids)
        {
        }

        public static new UserImageQuery QueryByUserNames(params string[] userNames) => new UserImageQuery(UserFilter.FilterByUserNames(userNames));

        [DataMember]
        public bool IncludeImage { get; set; }

        [DataMember]
        public bool IncludeUrl { get; set; }

        [DataMember]
        public bool IncludeAllUsers { get; set; }
    }
}
