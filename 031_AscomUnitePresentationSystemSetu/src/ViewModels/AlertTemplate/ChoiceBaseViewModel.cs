/*
 * Base for selectable choice items: each supplies its display text and must define its own
 * value-based equality and hash code.
 */
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public abstract class ChoiceBaseViewModel : BindableBase
    {
        public abstract string Text { get; }

        public abstract override bool Equals(object obj);

        public abstract override int GetHashCode();
    }
}
