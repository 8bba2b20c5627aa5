/*
 * Yes-or-no choice item whose localized text and equality both follow the single IsYes flag.
 */
using Ascom.Unite.Presentation.SystemSetup.Resources;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class YesNoViewModel : ChoiceBaseViewModel
    {
        public YesNoViewModel(bool isYes)
        {
            IsYes = isYes;
        }

        public bool IsYes { get; private set; }

        /// <summary>
        /// The text is read from resources on each access, so it follows whatever the resource
        /// class returns at that moment.
        /// </summary>
        public override string Text => IsYes ? LocalizationResource.AlertTemplate_Yes : LocalizationResource.AlertTemplate_No;

        /// <summary>
        /// Any two items with the same flag are equal, so a fresh item selects the matching entry
        /// in a list.
        /// </summary>
        public override bool Equals(object obj)
        {
            var y = obj as YesNoViewModel;
            return y != null && IsYes == y.IsYes;
        }

        public override int GetHashCode()
        {
            return IsYes.GetHashCode();
        }
    }
}
