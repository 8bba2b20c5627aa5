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
        /// GetHashCode is overridden to stay consistent with Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as IdNameDataContract;
            if (o != null)
            {
                if (o.Id.Equals(this.Id))
                {
                    // Either Name may be null; two null names are equal.
                    return string.Equals(o.Name, this.Name);
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode() ^ (Name?.GetHashCode() ?? 0);
        }
    }
}
