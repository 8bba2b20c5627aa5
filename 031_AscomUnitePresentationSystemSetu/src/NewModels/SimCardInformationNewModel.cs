/*
 * Holds a SIM card's id, identifier and phone number as a model mappable from
 * SimCardInformationContract. It derives from ValidationObject but adds no validation rules.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    public class SimCardInformationNewModel : ValidationObject, IMapFrom<SimCardInformationContract>
    {
        private int id;

        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        private string identifier;

        public string Identifier
        {
            get { return identifier; }
            set { SetProperty(ref identifier, value); }
        }

        private string phoneNumber;
        /// <summary>
        /// The phone number is stored as given, with no format check in this class.
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { SetProperty(ref phoneNumber, value); }
        }
    }
}
