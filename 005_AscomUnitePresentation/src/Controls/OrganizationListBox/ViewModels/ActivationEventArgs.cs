namespace Ascom.Unite.Presentation.Controls.OrganizationListBox.ViewModels
{
    using System;
    using System.Collections.Generic;

    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// The activation event args.
    /// </summary>
    public class ActivationEventArgs : EventArgs
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationEventArgs"/> class.
        /// </summary>
        /// <param name="addedOrganizations">
        /// The added organizations.
        /// </param>
        /// <param name="removedOrganizations">
        /// The removed organizations.
        /// </param>
        public ActivationEventArgs(List<OrganizationModel> addedOrganizations, List<OrganizationModel> removedOrganizations)
        {
            // Both lists are stored as given, with no copy and no null check. The control reads
            // both lists, so neither may be null when the event is raised.
            this.AddedOrganizations = addedOrganizations;
            this.RemovedOrganizations = removedOrganizations;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the added organizations.
        /// </summary>
        public List<OrganizationModel> AddedOrganizations { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether cancel.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the removed organizations.
        /// </summary>
        public List<OrganizationModel> RemovedOrganizations { get; set; }

        #endregion
    }
}
