/*
 * Choice item for an alert sound indication. Its text comes from a resource key derived from the
 * enum name, and equality and hash depend only on that enum value.
 */
using System.Reflection;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class SoundIndicationViewModel : ChoiceBaseViewModel
    {
        private readonly AlertIndicationEnum soundIndication;
        /// <summary>
        /// Each instance has its own ResourceManager reading this assembly's localization
        /// resources.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        public SoundIndicationViewModel(AlertIndicationEnum soundIndication)
        {
            this.soundIndication = soundIndication;
        }

        public AlertIndicationEnum AlertIndicationEnum => soundIndication;

        /// <summary>
        /// The key is "AlertIndicationEnum_" followed by the member name, so enum and resource
        /// names must match.
        /// </summary>
        public override string Text => resourceManager.GetStringSafe($"AlertIndicationEnum_{AlertIndicationEnum}");

        /// <summary>
        /// Compares by indication value, so separately created items for the same indication are
        /// equal and can be found in a list.
        /// </summary>
        public override bool Equals(object obj)
        {
            var s = obj as SoundIndicationViewModel;
            return s != null && AlertIndicationEnum == s.AlertIndicationEnum;
        }

        public override int GetHashCode()
        {
            return AlertIndicationEnum.GetHashCode();
        }
    }
}
