/*
 * Editable model of an event element whose name is checked for being non-blank and, on request,
 * for being unique within a supplied list of names. The Name setter runs only the blank check. The
 * uniqueness check runs only through ValidateName(names). A copy constructor builds a new instance
 * from an existing one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class EventElementGuiModel : ValidationObject
    {
        private const double AddToTextboxWidthTofillColumn = 12;

        private int id;
        private int integrationId;
        private int moduleEventElementId;
        private string name;
        private string description;
        private bool allowConfiguration;
        private bool isEditing;

        public EventElementGuiModel()
        {
            AddValidationEntry(() => Name);
        }

        /// <summary>
        /// Chains to the parameterless constructor so that Name is registered for validation before
        /// the copy assigns it. Fields are written directly without notification, except Name,
        /// which goes through its setter and is validated. Timestamp is not declared in this class.
        /// IsEditing, IsLocationElement and TemplateId are not copied.
        /// </summary>
        public EventElementGuiModel(EventElementGuiModel model) : this()
        {
            id = model.Id;
            moduleEventElementId = model.moduleEventElementId;
            integrationId = model.integrationId;
            Name = model.Name;
            Timestamp = model.Timestamp;
            description = model.Description;
            allowConfiguration = model.AllowConfiguration;
        }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int ModuleEventElementId { get => moduleEventElementId; set => moduleEventElementId = value; }

        public int IntegrationId { get => integrationId; set => integrationId = value; }

        public bool IsLocationElement { get; set; }

        public Guid? TemplateId { get; set; }

        public string Name
        {
            get => name;
            set
            {
                ValidateName(value);
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        public bool AllowConfiguration
        {
            get => allowConfiguration;
            set
            {
                allowConfiguration = value;
                OnPropertyChanged(() => AllowConfiguration);
            }
        }

        public bool IsEditing
        {
            get => isEditing; set
            {
                isEditing = value;
                OnPropertyChanged(() => IsEditing);
            }
        }

        public void ValidateName(IEnumerable<string> names)
        {
            // Order matters: the blank check clears every Name error when a name is present, and
            // the duplicate check then adds or removes only its own message.
            ValidateName(Name);
            ValidateName(Name, names);
        }

        private void ValidateName(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                AddError(() => Name, "Name cannot be empty.");
            }
            else
            {
                ClearErrors(() => Name);
            }
        }

        private void ValidateName(string value, IEnumerable<string> names)
        {
            // A null or empty name keeps only the blank error, and any leftover duplicate message
            // is dropped.
            if (string.IsNullOrEmpty(value))
            {
                RemoveError(() => Name, "Two event elements on the same integration can not have the same names.");
                return;
            }

            // The comparison ignores case under the invariant culture, so "Sensor" matches
            // "SENSOR". Any match counts, so a list that contains this element's own name flags it
            // as a duplicate.
            if (names.Select(item => item.ToUpper(CultureInfo.InvariantCulture)).Any(item => item == value.ToUpper(CultureInfo.InvariantCulture)))
            {
                AddError(() => Name, "Two event elements on the same integration can not have the same names.");
            }
            else
            {
                RemoveError(() => Name, "Two event elements on the same integration can not have the same names.");
            }
        }
    }
}
