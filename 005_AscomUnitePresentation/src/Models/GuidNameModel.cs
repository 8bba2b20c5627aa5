using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;

namespace Ascom.Unite.Presentation.Models
{
    /// <summary>
    /// Id/name pair mapped from GuidNameContract; SetProperty raises change notification only
    /// through the base model's own rules.
    /// </summary>
    public class GuidNameModel : NotificationModel, IMapFrom<GuidNameContract>
    {
        private System.Guid id;

        private string name;
        
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public System.Guid Id
        {
            get => id;

            // Setting goes through SetProperty so bound views are told of changes to Id.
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
