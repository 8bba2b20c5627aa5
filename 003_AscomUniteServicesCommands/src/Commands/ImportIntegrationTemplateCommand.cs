/*
 * Carries an integration template as XML text, together with a flag about overwriting an existing
 * template of the same version. Validate adds an error under "TemplateXml" when the XML is null or
 * empty, and reports success only when Errors is empty.
 */
using System.Linq;
using System.Runtime.Serialization;



namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Represent a command to import an IntegrationTemplate.
    /// </summary>
    [DataContract]
    public class ImportIntegrationTemplateCommand : Command
    {
        /// <summary>
        /// The xml representation of the integration template.
        /// </summary>
        [DataMember]
        public string TemplateXml { get; set; }

        [DataMember]
        public bool AllowOverwriteForSameVersion { get; set; }

        /// <summary>
        /// The overwrite flag defaults to false when the caller omits it.
        /// </summary>
        public ImportIntegrationTemplateCommand(string templateXml, bool allowOverwriterForSameVersion = false)
        {
            this.TemplateXml = templateXml;
            this.AllowOverwriteForSameVersion = allowOverwriterForSameVersion;
        }

        public override bool Validate()
        {
            if (string.IsNullOrEmpty(this.TemplateXml))
            {
                this.Errors.Add("TemplateXml", "Integration Template Xml must be specified");
            }

            return !this.Errors.Any();
        }
    }
}
