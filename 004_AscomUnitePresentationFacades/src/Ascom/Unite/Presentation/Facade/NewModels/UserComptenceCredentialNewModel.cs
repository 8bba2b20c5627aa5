/*
 * A bindable link between a user id and a competence credential id, with an IsDynamic flag. Each
 * setter goes through SetProperty, and the class implements
 * IMapFrom<UserCompetenceCredentialContract> without custom mappings.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.Facade.NewModels
{
    /// <summary>
    /// This class has no access modifier, so it is internal to its assembly.
    /// </summary>
    class UserComptenceCredentialNewModel : ValidationObject, IMapFrom<UserCompetenceCredentialContract>
    {
        private int userId;
        public int UserId
        {
            get { return userId; }
            set
            {  SetProperty(ref userId, value); }
        }

        private int competenceCredentialId;
        public int CompetenceCredentialId
        {
            get { return competenceCredentialId; }
            set { SetProperty(ref competenceCredentialId, value); }
        }

        private bool isDynamic;
        public bool IsDynamic
        {
            get { return isDynamic; }
            set { SetProperty(ref isDynamic, value); }
        }
    }
}
