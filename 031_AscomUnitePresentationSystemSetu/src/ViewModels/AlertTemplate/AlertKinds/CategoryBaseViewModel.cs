/*
 * Gives alert category choice items value equality: two items are equal when their CategoryEnum
 * values match, whatever their concrete subclass. The hash code comes from that same value, so
 * equal items also hash alike in sets and dictionaries.
 */
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate.AlertKinds
{
    /// <summary>
    /// Base model for a category
    /// </summary>
    public abstract class CategoryBaseViewModel : ChoiceBaseViewModel
    {
        /// <summary>
        /// Alert category enum
        /// </summary>
        public abstract AlertCategoryEnum CategoryEnum { get; }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // The type pattern is false for null, so null and non-category objects return false
            // without a cast.
            if (obj is not CategoryBaseViewModel other)
            {
                return false;
            }

            return EqualsInternal(this, other);
        }

        /// <inheritdoc/>
        public bool Equals(CategoryBaseViewModel other)
        {
            if (other is null)
            {
                return false;
            }

            return EqualsInternal(this, other);
        }

        /// <summary>
        /// Checks if the objects are equal
        /// </summary>
        public static bool EqualsInternal(CategoryBaseViewModel left, CategoryBaseViewModel right)
        {
            // Both arguments must be non-null, which the callers above ensure.
            return left.CategoryEnum == right.CategoryEnum;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Uses the same value as EqualsInternal so that equal items get equal hash codes.
            return CategoryEnum.GetHashCode();
        }
    }
}
