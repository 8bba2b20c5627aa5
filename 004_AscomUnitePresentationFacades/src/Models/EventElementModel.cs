/*
 * Describes an event element: id, name, owning integration, module element id, a location flag and
 * a description, each calling OnPropertyChanged on every assignment. It also has two
 * auto-properties that never notify.
 */
using System;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EventElementModel : TimestampModel
    {
        private int id;
        public int Id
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

        /// <summary>
        /// Stored as given, including null, and notified even when the same value is assigned
        /// again.
        /// </summary>
        private IntegrationModel integration;
        public IntegrationModel Integration
        {
            get { return integration; }
            set
            {
                this.integration = value;
                this.OnPropertyChanged(() => Integration);
            }
        }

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

        /// <summary>
        /// AllowConfiguration and TemplateId are auto-properties, so bindings are not told when
        /// they change through this object.
        /// </summary>
        public bool AllowConfiguration { get; set; }
        /// <summary>
        /// A nullable Guid, the same underlying type as EventElementTemplateModel.Id; null means no
        /// value has been set.
        /// </summary>
        public Guid? TemplateId { get; set; }
    }
}
