/*
 * Presentation model for an integration template: identity, description, kind, approval and
 * certification flags, revision, origin, event manager settings, required plugins and several
 * child lists. Scalar setters store the value and call OnPropertyChanged on every assignment,
 * while ExtensionDataElement and RequiredPlugins are plain auto-properties that report nothing.
 * Each child list is a readonly ObservableCollection exposed as ICollection, so callers can add or
 * remove items directly, and assigning a new list copies its items into the existing instance. The
 * obsolete ExtensionData string is derived on read from ExtensionDataElement and has no setter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class IntegrationTemplateModel : TimestampModel
    {
        private Guid id;
        public Guid Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        private string name;
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        private string description;
        public string Description
        {
            get { return this.description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        private IntegrationKindModel integrationKind;
        public IntegrationKindModel IntegrationKind
        {
            get { return this.integrationKind; }
            set
            {
                this.integrationKind = value;
                this.OnPropertyChanged(() => this.IntegrationKind);
            }
        }

        /// <summary>
        /// Nullable, so null means no extended kind id is set; it is stored beside IntegrationKind
        /// and is not derived from it.
        /// </summary>
        private Guid? integrationKindExtendedId;

        public Guid? IntegrationKindExtendedId
        {
            get
            {
                return this.integrationKindExtendedId;
            }

            set
            {
                this.integrationKindExtendedId = value;
                this.OnPropertyChanged(() => this.IntegrationKindExtendedId);
            }
        }

        /// <summary>
        /// Typed as ICollection&lt;EventTemplateModel&gt;, but the getter always returns this same
        /// ObservableCollection, so a consumer that casts it can still observe its changes.
        /// </summary>
        private readonly ObservableCollection<EventTemplateModel> eventTemplates = new ObservableCollection<EventTemplateModel>();
        public ICollection<EventTemplateModel> EventTemplates
        {
            get { return this.eventTemplates; }
            set
            {
                // The same-instance check keeps Clear from emptying the source before it is read;
                // the setter raises no property change, only the collection's own Reset and Add
                // events.
                if (Equals(value, this.eventTemplates))
                {
                    return;
                }
                this.eventTemplates.Clear();
                value.ForEach(etm => this.eventTemplates.Add(etm));
            }
        }

        private readonly ObservableCollection<LocationKindModel> locationKinds = new ObservableCollection<LocationKindModel>();
        public ICollection<LocationKindModel> LocationKinds
        {
            get { return this.locationKinds; }
            set
            {
                if (Equals(value, this.locationKinds))
                {
                    return;
                }
                // Same copy-in-place pattern as EventTemplates: a different list with equal items
                // is still cleared and re-added one by one.
                this.locationKinds.Clear();
                value.ForEach(model => this.locationKinds.Add(model));
            }
        }

        private bool approved;
        public bool Approved
        {
            get { return this.approved; }
            set
            {
                this.approved = value;
                this.OnPropertyChanged(() => this.Approved);
            }
        }

        private bool certified;

        public bool Certified
        {
            get { return this.certified; }
            set
            {
                this.certified = value;
                this.OnPropertyChanged(() => this.Certified);
            }
        }

        private string templateRevision;

        public string TemplateRevision
        {
            get { return this.templateRevision; }
            set
            {
                this.templateRevision = value;
                this.OnPropertyChanged(() => this.TemplateRevision);
            }
        }

        /// <summary>
        /// Read-only and computed on each read, so it follows ExtensionDataElement but never raises
        /// a change notification of its own.
        /// </summary>
        [Obsolete("Replaced by ExtensionDataElement")]
        public string ExtensionData
        {
            get
            {
                // XElement.ToString yields indented XML text; with no element the result is an
                // empty string rather than null.
                return ExtensionDataElement != null ? ExtensionDataElement.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Auto-property: assigning it calls no OnPropertyChanged, and it stays null until set.
        /// </summary>
        public XElement ExtensionDataElement { get; set; }

        private string origin;

        public string Origin
        {
            get { return this.origin; }
            set
            {
                this.origin = value;
                this.OnPropertyChanged(() => this.Origin);
            }
        }

        private readonly ObservableCollection<EventElementTemplateModel> eventElements = new ObservableCollection<EventElementTemplateModel>();
        public ICollection<EventElementTemplateModel> EventElements
        {
            get { return this.eventElements; }
            set
            {
                if (Equals(value, this.eventElements))
                {
                    return;
                }
                this.eventElements.Clear();
                value.ForEach(model => this.eventElements.Add(model));
            }
        }


        private readonly ObservableCollection<StaticEventElementValueTemplateModel> staticEventElementValues = new ObservableCollection<StaticEventElementValueTemplateModel>();
        public ICollection<StaticEventElementValueTemplateModel> StaticEventElementValues
        {
            get { return this.staticEventElementValues; }
            set
            {
                if (Equals(value, this.staticEventElementValues))
                {
                    return;
                }
                this.staticEventElementValues.Clear();
                value.ForEach(model => this.staticEventElementValues.Add(model));
            }
        }

        private readonly ObservableCollection<string> supportedVersions = new ObservableCollection<string>();
        public ICollection<string> SupportedVersions
        {
            get { return this.supportedVersions; }
            set
            {
                if (Equals(value, this.supportedVersions))
                {
                    return;
                }
                this.supportedVersions.Clear();
                // Versions are plain strings copied in source order; duplicates are kept, since
                // the collection is a list rather than a set.
                value.ForEach(model => this.supportedVersions.Add(model));
            }
        }

        private bool baseline;

        public bool Baseline
        {
            get { return this.baseline; }
            set
            {
                this.baseline = value;
                this.OnPropertyChanged(() => this.Baseline);
            }
        }

        private bool usesEventManager;

        public bool UsesEventManager
        {
            get { return this.usesEventManager; }
            set
            {
                this.usesEventManager = value;
                this.OnPropertyChanged(() => this.UsesEventManager);
            }
        }

        /// <summary>
        /// Plain int with no range check; it is 0 until set and is not tied to UsesEventManager.
        /// </summary>
        private int eventManagerVersion;

        public int EventManagerVersion
        {
            get { return this.eventManagerVersion; }
            set
            {
                this.eventManagerVersion = value;
                this.OnPropertyChanged(() => this.EventManagerVersion);
            }
        }

        /// <summary>
        /// No backing field or notification; it is null until a caller assigns a list, so readers
        /// must handle null.
        /// </summary>
        public List<string> RequiredPlugins { get; set; }

        private bool useUniteIdForLocationCondition;

        public bool UseUniteIdForLocationCondition
        {
            get { return this.useUniteIdForLocationCondition; }
            set
            {
                this.useUniteIdForLocationCondition = value;
                this.OnPropertyChanged(() => this.UseUniteIdForLocationCondition);
            }
        }
    }
}
