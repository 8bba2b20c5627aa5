/*
 * Integration model that knows its position in an owning list without holding the list: the index
 * test and the last-item test are delegates assigned through the explicit IKnowMyPosition
 * interface. MyIndex, IsFirst and IsLast are computed from those delegates on each read, and
 * RaiseIndexChanged refreshes their bindings. The model also carries three status flags that
 * notify on every set.
 */
using System;

using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class IntegrationUiModel : IntegrationModel, IKnowMyPosition<IntegrationUiModel>, IKnowMyIndex
    {
        private bool hasInvalidState;

        private bool hasChangesToApplyToModule;

        private bool hasCatchNetThatNeedsActivation;

        public bool HasCatchNetThatNeedsActivation
        {
            get => hasCatchNetThatNeedsActivation;
            set
            {
                hasCatchNetThatNeedsActivation = value;
                OnPropertyChanged(() => HasCatchNetThatNeedsActivation);
            }
        }

        public bool HasInvalidState
        {
            get => hasInvalidState;
            set
            {
                hasInvalidState = value;
                OnPropertyChanged(() => HasInvalidState);
            }
        }

        public bool HasChangesToApplyToModule
        {
            get => hasChangesToApplyToModule;
            set
            {
                hasChangesToApplyToModule = value;
                OnPropertyChanged(() => HasChangesToApplyToModule);
            }
        }

        public int MyIndex
        {
            get
            {
                if (((IKnowMyPosition<IntegrationUiModel>)this).IndexMethod != null)
                {
                    return ((IKnowMyPosition<IntegrationUiModel>)this).IndexMethod(this);
                }

                // With no IndexMethod the index is -1, so IsFirst is false.
                return -1;
            }
        }

        Func<IntegrationUiModel, bool> IKnowMyPosition<IntegrationUiModel>.IsLastMethod { get; set; }

        Func<IntegrationUiModel, int> IKnowMyPosition<IntegrationUiModel>.IndexMethod { get; set; }

        public bool IsFirst => MyIndex == 0;

        /// <summary>
        /// With no IsLastMethod the item counts as last, so an unattached item reports IsFirst
        /// false and IsLast true.
        /// </summary>
        public bool IsLast => ((IKnowMyPosition<IntegrationUiModel>)this).IsLastMethod == null || ((IKnowMyPosition<IntegrationUiModel>)this).IsLastMethod(this);

        /// <summary>
        /// Computed properties raise no notifications on their own, so all three are notified
        /// together here.
        /// </summary>
        void IKnowMyIndex.RaiseIndexChanged()
        {
            OnPropertyChanged(() => MyIndex);
            OnPropertyChanged(() => IsFirst);
            OnPropertyChanged(() => IsLast);
        }
    }
}
