namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Creates a new integration to a kind
    /// </summary>
    [DataContract]
    public class IntegrationKindExtendedDataContract
    {
        /// <summary>
        /// Gets or sets the Id of the integration kind
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the internal name of the integration kind
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the base kind of the integration kind
        /// </summary>
        [DataMember]
        public IntegrationKindDataContract? BaseKind { get; set; }

        /// <summary>
        /// Equality looks only at Id. Two instances with the same Id but different Name or BaseKind
        /// are equal, which lets lookups match a kind built elsewhere against the known list.
        /// </summary>
        public override bool Equals(object obj)
        {
            var integration = obj as IntegrationKindExtendedDataContract;
            if (integration != null)
            {
                return this.Id.Equals(integration.Id);
            }

            return false;
        }

        /// <summary>
        /// Built from Id alone so it stays consistent with Equals. The constant only offsets the
        /// Guid hash.
        /// </summary>
        public override int GetHashCode()
        {
            return 2108858624 + this.Id.GetHashCode();
        }
    }
}
