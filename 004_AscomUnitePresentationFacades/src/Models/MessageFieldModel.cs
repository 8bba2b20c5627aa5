/*
 * Models a message field as a tree node, with an id, description, value and flags, plus Children
 * of the same type. DisplayValue combines the value and the description, and wraps the value in
 * braces when IsRepeating is true.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class MessageFieldModel : NotificationModel
    {
        private readonly ObservableCollection<MessageFieldModel> children = new ObservableCollection<MessageFieldModel>();

        private int id;
        private string description;

        private string value;

        private bool isRepeating;
        private bool isOptional;
        private bool isSelected;

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// For value "PID" and description "Patient", this gives "({PID}) Patient" when repeating
        /// and "(PID) Patient" otherwise. A null value or description is joined as empty. The text
        /// is computed on each read, and no setter raises a notification for it.
        /// </summary>
        public string DisplayValue => "(" + IsRepeatingLeft + value + IsRepeatingRight + ") " + description;

        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        public string Value
        {
            set
            {
                // The setter's parameter named value shadows the field, so this.value is needed to
                // reach the field.
                this.value = value;
                OnPropertyChanged(() => Value);
            }
            // A getter has no value parameter, so here the name refers to the field.
            get => value;
        }

        public string IsRepeatingLeft
        {
            get
            {
                if (!IsRepeating) return string.Empty;

                return "{";
            }
        }

        public string IsRepeatingRight
        {
            get
            {
                if (!IsRepeating) return string.Empty;

                return "}";
            }
        }

        public bool IsRepeating
        {
            get => isRepeating;
            set
            {
                isRepeating = value;
                OnPropertyChanged(() => IsRepeating);
            }
        }

        public bool IsOptional
        {
            get => isOptional;
            set
            {
                isOptional = value;
                OnPropertyChanged(() => IsOptional);
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public ICollection<MessageFieldModel> Children
        {
            get => children;
            set
            {
                // Self-assignment returns before Clear would empty the source. A null value passes
                // this check and then throws in foreach, after the list has already been cleared.
                if (Equals(value, children)) return;

                children.Clear();
                foreach (MessageFieldModel model in value) children.Add(model);
            }
        }
    }
}
