/*
 * Extends the server organization model with two view flags, enabled and expanded, and raises a
 * change notification on every set of either.
 */
namespace Ascom.Unite.EventView.Presentation.Module.Models
{
    using Ascom.Unite.Presentation.Facades.Models;

    /// <summary>
    /// An organization in the selection tree; its children in Organizations are OrganizationUiModels too.
    /// </summary>
    public class OrganizationUiModel : OrganizationModel
    {
        /// <summary>
        /// Unlike a location node, a new organization node starts disabled. OrganizationConverter
        /// sets IsExpanded from its array of remembered ids.
        /// </summary>
        private bool isEnabled;
        private bool isExpanded;

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;
                this.OnPropertyChanged(() => this.IsEnabled);
            }
        }

        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }

            set
            {
                this.isExpanded = value;
                this.OnPropertyChanged(() => this.IsExpanded);
            }
        }
    }
}
