namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The Claim.
    /// </summary>
    [DataContract]
    public class ClaimDataContract
    {
        /// <summary>
        /// Gets or sets the Id of the user claim.
        /// </summary>
        [DataMember]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the Timestamp.
        /// </summary>
        [DataMember]
        public byte[]? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the DisplayName of the claim.
        /// </summary>
        [DataMember]
        public string? DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the ClaimType of the claim.
        /// </summary>
        [DataMember]
        public string? ClaimType { get; set; }

        /// <summary>
        /// Gets or sets the Value of the claim.
        /// </summary>
        [DataMember]
        public string? Value { get; set; }

        /// <summary>
        /// Gets or sets the ValueType of the claim.
        /// </summary>
        [DataMember]
        public string? ValueType { get; set; }

        /// <summary>
        /// Represent this instance with a string.
        /// </summary>
        /// <returns>The string representation</returns>
        public override string ToString()
        {
            // Plain concatenation turns a null part into an empty string, so a claim with neither
            // set yields ", ". The result has no type or id, so two claims with the same type and
            // value print identically.
            return this.ClaimType + ", " + this.Value;
        }
    }
}
