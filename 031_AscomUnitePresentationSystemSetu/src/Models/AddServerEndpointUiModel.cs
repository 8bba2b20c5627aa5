namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Model used to add a new server endpoint.
    /// </summary>
    public class AddServerEndpointUiModel : ServerEndpointUiModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddServerEndpointUiModel" /> class.
        /// </summary>
        /// <param name="getHostNames">The method to get other host names.</param>
        public AddServerEndpointUiModel(Func<int, IEnumerable<string>> getHostNames)
            : base(getHostNames)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the server endpoint is persisted.
        /// </summary>
        public override bool IsPersisted => false;
    }
}
