/*
 * Choice item for one alert response option. Its text comes from a resource key built from the
 * enum name, and equality depends only on that enum value.
 */
using System.Reflection;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class MessageResponseOptionViewModel : ChoiceBaseViewModel
    {
        private readonly AlertResponseOptionEnum responseOption;
        /// <summary>
        /// Each instance creates its own ResourceManager over the localization resources embedded
        /// in this assembly.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        public MessageResponseOptionViewModel(AlertResponseOptionEnum responseOption)
        {
            this.responseOption = responseOption;
        }

        /// <summary>
        /// The key is "AlertResponseOptionEnum_" followed by the member name, so renaming an enum
        /// member needs a matching resource key.
        /// </summary>
        public override string Text => resourceManager.GetStringSafe($"AlertResponseOptionEnum_{ResponseOptionEnum}");

        public AlertResponseOptionEnum ResponseOptionEnum => responseOption;

        /// <summary>
        /// Two instances with the same response option are equal regardless of reference, so lists
        /// can find a matching item.
        /// </summary>
        public override bool Equals(object obj)
        {
            var m = obj as MessageResponseOptionViewModel;
            return m != null && ResponseOptionEnum == m.ResponseOptionEnum;
        }

        public override int GetHashCode()
        {
            return ResponseOptionEnum.GetHashCode();
        }
    }
}
