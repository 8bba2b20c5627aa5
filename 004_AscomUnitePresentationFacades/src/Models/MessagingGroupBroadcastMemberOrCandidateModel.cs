/*
 * Pairs a CategoryModel with two independent flags, IsMember and IsEnabledInGui. Each setter
 * stores its value and calls OnPropertyChanged.
 */
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class MessagingGroupBroadcastMemberOrCandidateModel : NotificationModel
    {
        private bool isMember;
        /// <summary>
        /// This flag is not tied to IsMember, so setting either one leaves the other unchanged.
        /// </summary>
        private bool isEnabledInGui;
        private CategoryModel category;

        public CategoryModel Category
        {
            get => category;
            set
            {
                category = value;
                OnPropertyChanged(() => Category);
            }
        }

        public bool IsMember
        {
            get => isMember;
            set
            {
                isMember = value;
                OnPropertyChanged(() => IsMember);
            }
        }

        public bool IsEnabledInGui
        {
            get => isEnabledInGui;
            set
            {
                isEnabledInGui = value;
                OnPropertyChanged(() => IsEnabledInGui);
            }
        }
    }
}
