/*
 * Pairs a competence credential with a three-state flag for whether the user holds it, plus a sort
 * key derived from that flag.
 */
using Ascom.Unite.Presentation.Facade.NewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Users.Models
{
    public class UserCompetenceCredentialUiModel : NotificationModel
    {
        private bool? userHasCredential;

        public bool? UserHasCredential
        {
            get => userHasCredential;
            set => SetProperty(ref userHasCredential, value, nameof(UserHasCredential));
        }

        /// <summary>
        /// Computed on each read: true gives 0, null gives 1, false gives 2, so an ascending sort
        /// puts held credentials first; it raises no change notification of its own.
        /// </summary>
        public int UserHasCredentialOrder
        {
            get
            {
                if (UserHasCredential.HasValue)
                {
                    if (UserHasCredential.Value == true)
                        return 0;
                    else
                        return 2;
                }
                else return 1;
            }
        }

        public CompetenceCredentialNewModel CompetenceCredential { get; set; }
    }
}
