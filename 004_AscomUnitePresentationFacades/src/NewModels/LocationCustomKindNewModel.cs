/*
 * Bindable model of a location custom kind, mapped from LocationCustomKindContract through the
 * IMapFrom marker. Id, Name, InUse and Kind store their values and notify through SetProperty of
 * the ValidationObject base.
 */
using System.Linq.Expressions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.Facades.NewModels
{
    public class LocationCustomKindNewModel : ValidationObject, IMapFrom<LocationCustomKindContract>
    {
        private int id;
        private string name;
        private LocationKindModel kind;
        private string externalIdentifier;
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

        public LocationKindModel Kind
        {
            get { return kind; }
            set { SetProperty(ref kind, value, nameof(Kind)); }
        }

        public string ExternalIdentifier
        {
            get { return externalIdentifier; }
            // Unlike the other setters, this one assigns and raises OnPropertyChanged directly. It
            // notifies on every assignment without comparing the old and new values.
            set
            {
                externalIdentifier = value;
                OnPropertyChanged(() => ExternalIdentifier);
            }
        }
    }
}
