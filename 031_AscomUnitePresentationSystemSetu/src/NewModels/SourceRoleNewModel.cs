using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.AutoMapperHelpers;
using AutoMapper;

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    /// <summary>
    /// Two role models count as equal when their Id is the same, whatever the other fields hold, so
    /// duplicates by Id collapse in sets and lookups.
    /// </summary>
    public class SourceRoleNewModel : NotificationModel, IMapFrom<SourceRoleContract>
    {
	                
        int id;
        int sourceId;
        string description;
        int level;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id
        {
            get { return id; }
            set {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Gets or sets the authorization source.
        /// </summary>
        /// <value>
        /// The authorization source.
        /// </value>
        public int SourceId
        {
            get { return sourceId; }
            set {
                sourceId = value;
                OnPropertyChanged(() => SourceId);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get { return description; }
            set {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>
        /// The level.
        /// </value>
        public int Level
        {
            get { return level; }
            set {
                level = value;
                OnPropertyChanged(() => Level);
            }
        }

        /// <see cref="System.Object.Equals(object)"/>
        public override bool Equals(object obj)
        {
            var other = obj as SourceRoleNewModel;

            // Any other type, or null, is never equal.
            if (other == null)
                return false;

            return Id.Equals(other.Id);
        }

        /// <see cref="System.Object.GetHashCode()"/>
        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyFieldInGetHashCode
            return 1877310944 + id.GetHashCode();
        }
    }
}
