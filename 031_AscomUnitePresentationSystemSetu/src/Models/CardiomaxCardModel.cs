/*
 * Supplies a card for one module with fixed template names, a fixed name and item number, and
 * instruction and sponsor texts looked up from the assembly's localization resources during
 * construction. Each text property raises a change notification only when its value differs from
 * the stored one. GetNewModel hides the base method rather than overriding it, so the factory that
 * runs depends on the reference's static type: called through a CardModel reference, it returns a
 * plain CardModel, not this type.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    using System.Reflection;
    using System.Resources;
    using Ascom.Unite.Presentation.Facades.Extensions;

    /// <summary>
    /// Model used for Cardiomax.
    /// </summary>
    public class CardiomaxCardModel : CardModel
    {
        private string itemNumber;
        private string udi;
        private string instructions;
        private string instructionsUrl;
        private string instructionsAfterUrl;
        private string australianSponsor;

        /// <summary>
        /// Each instance creates its own ResourceManager over the named resource set in the
        /// executing assembly. Field initializers run before the constructor body, so this manager
        /// is ready for the lookups made there.
        /// </summary>
        private readonly ResourceManager resourceManager =
            new ResourceManager(
                "Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource",
                Assembly.GetExecutingAssembly());

        /// <summary>
        /// Initializes a new instance of the <see cref="CardiomaxCardModel"/> class.
        /// </summary>
        public CardiomaxCardModel()
        {
            // The base template setters raise no change notification, so these names are assigned
            // here, before any binding reads the card.
            this.ContentTemplateName = "CardiomaxCardTemplate";
            this.SummaryTemplateName = "CardiomaxSummaryTemplate";
            this.InformationTemplateName = "CardiomaxInformationTemplate";

            this.Name = "Connect for Clinical Systems";
            this.ItemNumber = "SW000466";
            // The three localized texts come from resource keys, while the name, item number and
            // instructions link are literals that stay the same in every language.
            this.Instructions = this.resourceManager.GetStringSafe("Infrastructure.Information.CardiomaxInstructions");
            this.InstructionsUrl = "http://www.medical-vendor.example/eifu";
            this.InstructionsAfterUrl =
                this.resourceManager.GetStringSafe("Infrastructure.Information.CardiomaxInstructionsAfterUrl");
            this.AustralianSponsor =
                this.resourceManager.GetStringSafe("Infrastructure.Information.AustralianSponsor");
        }

        /// <summary>
        /// Gets or sets the item number.
        /// </summary>
        public string ItemNumber
        {
            get => this.itemNumber;

            set
            {
                // String inequality here compares contents, not references, so assigning an equal
                // string leaves the value unchanged and raises no notification.
                if (this.itemNumber != value)
                {
                    this.itemNumber = value;
                    this.OnPropertyChanged(() => this.ItemNumber);
                }
            }
        }

        /// <summary>
        /// Gets or sets the udi.
        /// </summary>
        public string Udi
        {
            // The constructor does not set this value, so it stays null until a caller assigns it.
            get => this.udi;

            set
            {
                if (this.udi != value)
                {
                    this.udi = value;
                    this.OnPropertyChanged(() => this.Udi);
                }
            }
        }

        /// <summary>
        /// Gets or sets the instructions.
        /// </summary>
        public string Instructions
        {
            get => this.instructions;

            set
            {
                if (this.instructions != value)
                {
                    this.instructions = value;
                    this.OnPropertyChanged(() => this.Instructions);
                }
            }
        }

        /// <summary>
        /// Gets or sets the instructions URL.
        /// </summary>
        public string InstructionsUrl
        {
            get => this.instructionsUrl;

            set
            {
                if (this.instructionsUrl != value)
                {
                    this.instructionsUrl = value;
                    this.OnPropertyChanged(() => this.InstructionsUrl);
                }
            }
        }

        /// <summary>
        /// Gets or sets the instructions after URL.
        /// </summary>
        public string InstructionsAfterUrl
        {
            get => this.instructionsAfterUrl;

            set
            {
                if (this.instructionsAfterUrl != value)
                {
                    this.instructionsAfterUrl = value;
                    this.OnPropertyChanged(() => this.InstructionsAfterUrl);
                }
            }
        }

        /// <summary>
        /// Gets the new model.
        /// </summary>
        /// <returns>CardModel.</returns>
        public new CardModel GetNewModel()
        {
            // Because this method uses new instead of override, the base CardModel.GetNewModel
            // remains the one found by virtual dispatch.
            return new CardiomaxCardModel();
        }

        /// <summary>
        /// Gets or sets the Australian sponsor.
        /// </summary>
        public string AustralianSponsor
        {
            get => this.australianSponsor;

            set
            {
                // As with the other setters, an unchanged value skips both the assignment and the
                // PropertyChanged event.
                if (this.australianSponsor != value)
                {
                    this.australianSponsor = value;
                    this.OnPropertyChanged(() => this.AustralianSponsor);
                }
            }
        }
    }
}
