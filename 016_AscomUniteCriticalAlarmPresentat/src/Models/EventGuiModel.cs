/*
 * Concrete event model that adds a required event kind to the base event fields. Choosing a kind
 * also sets LogCategory from that kind's event category, which in turn validates the category.
 */
using System.Collections.Generic;

using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Interfaces;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class EventGuiModel : EventGuiModelBase, IEventGuiModel
    {
        private EventKindModel _kind;

        public EventGuiModel()
        {
            AddValidationEntry(() => Kind);
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the collections and referenced
        /// models of this instance.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public EventKindModel Kind
        {
            get => _kind;
            set
            {
                ValidateKind(value);
                _kind = value;
                OnPropertyChanged(() => Kind);
                // A null kind sets LogCategory to null, which also records the empty log category
                // error.
                LogCategory = _kind?.EventCategory;
            }
        }

        public void Validate(IEnumerable<string> names)
        {
            ValidateName(names);
            ValidateKind(Kind);
        }

        private void ValidateKind(EventKindModel value)
        {
            if (value == null)
            {
                AddError(() => Kind, "An event type must be chosen.");
            }
            else
            {
                ClearErrors(() => Kind);
            }
        }
    }
}
