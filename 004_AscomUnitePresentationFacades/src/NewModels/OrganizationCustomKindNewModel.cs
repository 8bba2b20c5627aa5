/*
 * Bindable model of an organization custom kind, mapped from OrganizationCustomKindContract
 * through the IMapFrom marker. Each of Id, Name and InUse stores its value and raises change
 * notification through SetProperty of the ValidationObject base.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.Facades.NewModels
{
    public class OrganizationCustomKindNewModel : ValidationObject, IMapFrom<OrganizationCustomKindContract>
    {
        private int id;
        private string name;
        private bool inUse;

        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value, nameof(Id)); }
        }

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value, nameof(Name)); }
        }

        public bool InUse
        {
            get { return inUse; }
            set { SetProperty(ref inUse, value, nameof(InUse)); }
        }
    }
}
