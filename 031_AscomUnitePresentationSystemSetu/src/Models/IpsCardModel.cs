namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    /// <summary>
    /// Model used for Infrastructure Platform Service module.
    /// </summary>
    public class IpsCardModel : CardModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IpsCardModel"/> class.
        /// </summary> 
        public IpsCardModel()
        {
            // Template names must match the IPS templates known to the view.
            this.ContentTemplateName = "IpsCardTemplate";
            this.SummaryTemplateName = "IpsSummaryTemplate";
            this.InformationTemplateName = "IpsInformationTemplate";

            this.Name = "IPS";
        }

        /// <summary>
        /// Gets the new model.
        /// </summary>
        /// <returns>CardModel.</returns>
        public new CardModel GetNewModel()
        {
            // Hides, not overrides, the base method; a call through a CardModel reference returns
            // a plain CardModel.
            return new IpsCardModel();
        }
    }
}
