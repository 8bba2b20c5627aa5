using System;

using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Id and name pair validated by data annotations. Equals compares by value.
    /// </summary>
    public class IdNameDataContract
    {
        /// <summary>
        /// Required has no effect on a value-type int; 0 passes validation.
        /// </summary>
        [Required]
        public int Id { get; set; }

        /// <summary>
        /// Defaults to empty so that a new instance has a non-null Name.
        /// </summary>
        [Required]
        public string Name { get; set; } = string.Empty;

        public override string ToString()
        {
            return $"Id:{Id} Name:{Name}";
        }

        /// <summary>
        /// Equal only when both Id and Name match, and the name match is case-sensitive.
        /// GetHashCode is not overridden, so do not use this type as a hash key.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as IdNameDataContract;
            if (o != null)
            {
                if (o.Id.Equals(this.Id))
                {
                    // Throws NullReferenceException when the other instance's Name was set to
                    // null.
                    return o.Name.Equals(this.Name);
                }
            }

            return false;
        }
    }
}
