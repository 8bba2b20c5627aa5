/*
 * Describes an organization or location picked for an alert. It holds whether the item and its
 * children are included and which location kinds may be chosen. It adds a readable ToString and
 * value-based equality.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class AlertOrganizationOrLocationWithOptionsContract
    {
        [Required]
        public int Id { get; set; }
        [Required]
        public bool Include { get; set; }
        [Required]
        public bool IncludeChildren { get; set; }
        /// <summary>
        /// Starts empty when built with new, so ToString can walk the list without a null check.
        /// </summary>
        [DataMember]
        public ICollection<LocationKind> LocationKindsToChooseFrom { get; set; } = new List<LocationKind>();

        public override string ToString()
        {
            // Example: Id 7, IncludeChildren true, no kinds gives "Id:7. IncludeChildren:True.
            // LocationKinds:" plus whatever ToString(selector) returns for an empty list. Include
            // is not part of the text.
            return $"Id:{Id}. IncludeChildren:{IncludeChildren}. LocationKinds:{LocationKindsToChooseFrom.ToString(c => c.ToString())}";
        }

        public override bool Equals(object obj)
        {
            // Do object and value equality

            if ((obj is AlertOrganizationOrLocationWithOptionsContract) == false)
            {
                // Any object of another type, including null, is never equal to this one.
                return false;
            }

            // Equality is decided by DeepEquals for this type, not by reference.
            return DeepEquals<AlertOrganizationOrLocationWithOptionsContract>.Instance.Equals(this, obj);
        }
    }
}
