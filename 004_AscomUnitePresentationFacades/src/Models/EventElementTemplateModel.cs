/*
 * Describes an event element template identified by a Guid. It carries the name, description,
 * location flag and module element id that EventElementModel also has. Every setter calls
 * OnPropertyChanged unconditionally.
 */
using System;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EventElementTemplateModel : TimestampModel
    {
        /// <summary>
        /// A non-nullable Guid, unlike the nullable TemplateId on EventElementModel and
        /// EventConditionModel, so a template always holds some id value.
        /// </summary>
        private Guid id;
        public Guid Id
        {
            get { return id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => Id);
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => Name);
            }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => Description);
            }
        }

        private bool isLocationElement;
        public bool IsLocationElement
        {
            get { return isLocationElement; }
            set
            {
                this.isLocationElement = value;
                this.OnPropertyChanged(() => IsLocationElement);
            }
        }
        
        /// <summary>
        /// An int with no range check; zero is accepted like any other value.
        /// </summary>
        private int moduleEventElementId;
        public int ModuleEventElementId
        {
            get { return moduleEventElementId; }
            set
            {
                this.moduleEventElementId = value;
                this.OnPropertyChanged(() => ModuleEventElementId);
            }
        }
    }
}
