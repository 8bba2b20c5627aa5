using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.Models
{
    /// <summary>
    /// Same shape as GuidNameModel but with an integer key, mapped from IdNameContract.
    /// </summary>
    public class IdNameModel : NotificationModel, IMapFrom<IdNameContract>
    {
        private int id;

        private string name;
        
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id
        {
            get => id;

            // Routed through SetProperty so bindings see the change; the name passed must match
            // the property.
            set => SetProperty(ref id, value, nameof(Id));
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get => name;

            set => SetProperty(ref name, value, nameof(Name));
        }
    }
}
