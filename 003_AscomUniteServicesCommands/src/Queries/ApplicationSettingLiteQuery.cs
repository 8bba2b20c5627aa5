/*
 * Extends the full settings query with an optional user id; its constructor forwards the four core
 * arguments, and UserId stays null until set.
 */
using System;

namespace Ascom.Unite.Services.Commands.Queries
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ApplicationSettingLiteQuery : ApplicationSettingFullQuery
    {
        public ApplicationSettingLiteQuery() 
        {
        }

        public ApplicationSettingLiteQuery(Guid applicationIdentifier, string categoryKey = null, string settingKey = null, bool settingKeyStartsWith = false) : base(applicationIdentifier, categoryKey, settingKey, settingKeyStartsWith)
        {
        }

        [DataMember]
        public int? UserId { get; set; }
    }
}
