/*
 * A bindable holder for a category's id and service name, mappable from CategorySmallContract,
 * with each setter going through SetProperty on its base.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class CategorySmallNewModel : NotificationModel, IMapFrom<CategorySmallContract>
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string service;
        public string Service
        {
            get { return service; }
            set { SetProperty(ref service, value); }
        }
    }
}
