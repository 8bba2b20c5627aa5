/*
 * Bindable id and name pair mapped from IdNameContract through the IMapFrom marker. Both setters
 * go through SetProperty of the NotificationModel base, and UserRoleNewModel keeps lists of these.
 */
namespace Ascom.Unite.Presentation.Facades.NewModels
{
    public class IdNameNewModel : Models.NotificationModel, UtilityLibrary.AutoMapperHelpers.IMapFrom<Services.Commands.DataContracts.IdNameContract>
    {
        private int id;
        private string name;

        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                SetProperty(ref id, value, nameof(Id));
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetProperty(ref name, value, nameof(Name));
            }
        }
    }
}
