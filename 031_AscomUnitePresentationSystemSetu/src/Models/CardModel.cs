namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using System;
    using Ascom.Unite.Presentation.Facades.Models;
    using Prism.Mvvm;

    /// <summary>
    /// Model used to present cards on the UI.
    /// </summary>
    public class CardModel : NotificationModel
    {
        /// <summary>
        /// Fields are set through guarded setters, so each change notification fires only when the
        /// value really differs.
        /// </summary>
        private int id;
        private string name;
        private string description;
        private string contentTemplateName;
        private string summaryTemplateName;
        private string informationTemplateName;
        private string address;
        private string version;
        private string versionDate;
        private string applicationVersionDate;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get => this.name;

            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged(() => this.Name);
                }
            }
        }

        /// <summary> 
        /// Gets or sets the description. 
        /// </summary> 
        public string Description
        {
            get => this.description;

            set
            {
                if (this.description != value)
                {
                    this.description = value;
                    this.OnPropertyChanged(() => this.Description);
                }
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id
        {
            get => this.id;

            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.OnPropertyChanged(() => this.Id);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Version of the module described by the card.
        /// </summary>
        public string Version
        {
            get => this.version;

            set
            {
                if (this.version != value)
                {
                    this.version = value;
                    this.OnPropertyChanged(() => this.Version);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Version date of the module described by the card.
        /// </summary>
        public string VersionDate
        {
            get => this.versionDate;

            set
            {
                if (this.versionDate != value)
                {
                    this.versionDate = value;
                    this.OnPropertyChanged(() => this.VersionDate);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Application version date of the module described by the card.
        /// </summary>
        public string ApplicationVersionDate
        {
            get => this.applicationVersionDate;

            set
            {
                if (this.applicationVersionDate != value)
                {
                    this.applicationVersionDate = value;
                    this.OnPropertyChanged(() => this.ApplicationVersionDate);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Address, that comes from a configuration.
        /// It can be either an URL, or a path to a folder with static content or similar, based on the module type.
        /// </summary>
        public string Address
        {
            get => this.address;

            set
            {
                if (this.address != value)
                {
                    this.address = value;
                    this.OnPropertyChanged(() => this.Address);
                }
            }
        }

        /// <summary>
        /// Gets or sets the HTML template used to display the content of the module.
        /// Used when the card is expanded.
        /// </summary>
        public string ContentTemplateName
        {
            get => this.contentTemplateName;

            // No change notification is raised: template names are meant to be set once, in the
            // constructor of a subclass, before the card is bound.
            set => this.contentTemplateName = value;
        }

        /// <summary>
        /// Gets or sets the HTML template used to display the summary of the module.
        /// Used when the card is shrunk.
        /// </summary>
        public string SummaryTemplateName
        {
            get => this.summaryTemplateName;

            set => this.summaryTemplateName = value;
        }

        /// <summary>
        /// Gets the state of the module.
        /// </summary>
        public ModuleStateKind State => Ascom.Unite.Presentation.Facades.Models.ModuleStateKind.NotAvailable;

        /// <summary>
        /// Gets the image for the module as it is provided under the <see cref="State"/> property.
        /// </summary>
        public Uri StateImage => ModuleStateImageUri.Get(this.State);

        /// <summary>
        /// Gets or sets the HTML template used to display the License Information of the module.
        /// Used when the user clicks on the "i" button.
        /// </summary>
        public string InformationTemplateName
        {
            get => this.informationTemplateName;

            set => this.informationTemplateName = value;
        }

        /// <summary>
        /// Gets the new model.
        /// </summary>
        /// <returns>CardModel.</returns>
        public virtual CardModel GetNewModel()
        {
            // Virtual, but the subclasses shown hide it with 'new', so through a CardModel
            // reference this base version is the one that runs.
            return new CardModel();
        }
    }
}
