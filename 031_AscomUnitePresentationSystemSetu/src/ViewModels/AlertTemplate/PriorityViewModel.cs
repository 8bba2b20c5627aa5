/*
 * Choice item for one alert priority. Its localized text comes from a key built from the enum
 * name, and equality depends only on the priority.
 */
using System.Reflection;
using System.Resources;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class PriorityViewModel : ChoiceBaseViewModel
    {
        /// <summary>
        /// Each instance builds its own ResourceManager over this assembly's localization
        /// resources.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
        
        public PriorityViewModel(AlertPriorityEnum priority)
        {
            PriorityEnum = priority;
        }

        public AlertPriorityEnum PriorityEnum { get; private set; }

        /// <summary>
        /// The key is "AlertPriorityEnum_" plus the member name, so a renamed member needs a new
        /// resource key.
        /// </summary>
        public override string Text => resourceManager.GetStringSafe($"AlertPriorityEnum_{PriorityEnum}");

        /// <summary>
        /// Priorities compare by value, so a freshly created item matches the one already in a
        /// list.
        /// </summary>
        public override bool Equals(object obj)
        {
            var p = obj as PriorityViewModel;
            return p != null && PriorityEnum == p.PriorityEnum;
        }

        public override int GetHashCode()
        {
            return PriorityEnum.GetHashCode();
        }
    }
}
