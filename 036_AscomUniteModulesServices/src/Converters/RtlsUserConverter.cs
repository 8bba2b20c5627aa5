/*
 * Builds an RTLS user from a badge and the user attached to it, flattening the competence title
 * into a name and a numeric level.
 */
using System;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
    public static class RtlsUserConverter
    {
        #region Conversion Methods

        public static RtlsUserDataContract ConvertToRtlsUser(this RtlsBadgeDataContract badge)
        {
            if (badge == null)
                throw new ArgumentNullException(nameof(badge));
            // A badge without a user is rejected with ArgumentNullException whose parameter name
            // is "user".
            if (badge.User == null)
                throw new ArgumentNullException("user");
            // With no competence title, Title is an empty string and Level stays 0.
            var title = badge.User.CompetenceTitle == null ? string.Empty : badge.User.CompetenceTitle.Name;
            // Level stays 0 unless the title exists and has a Level value. A title with Level 4
            // gives 4, and a title with a null Level gives 0.
            var level = 0;
            if (badge.User.CompetenceTitle != null)
            {
                if (badge.User.CompetenceTitle.Level.HasValue)
                    level = badge.User.CompetenceTitle.Level.Value;
            }

            var rtlsUser = new RtlsUserDataContract
            {
                Id = badge.User.Id,
                FirstName = badge.User.FirstName,
                LastName = badge.User.LastName,
                Title = title,
                BadgeId = badge.BadgeId,
                Level = level,
                ExternalId = badge.User.EmployeeId
            };

            return rtlsUser;
        }

        #endregion
    }
}
