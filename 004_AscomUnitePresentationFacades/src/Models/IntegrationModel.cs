/*
 * Presentation model for one configured integration: identity, optional port, template, kind,
 * site, driver, module, organizations, events, event elements, a pending-change flag, template
 * revision, extension XML and device name. Most setters store the value and call OnPropertyChanged
 * unconditionally; Driver reports only when the value differs and rewrites the new driver's
 * settings into DisplayName order on the way in. The three collections are readonly
 * ObservableCollection instances refilled in place, so bound views keep one instance for the
 * model's lifetime. EventElements also filters what it keeps and reports the property change,
 * which Organizations and Events do not.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class IntegrationModel : TimestampModel
    {
        private int id;
        public int Id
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

        /// <summary>
        /// Null means no port has been set; nothing here supplies a default.
        /// </summary>
        private int? port;
        public int? Port
        {
            get { return this.port; }
            set
            {
                this.port = value;
                this.OnPropertyChanged(() => this.Port);
            }
        }

        private IntegrationTemplateModel template;
        public IntegrationTemplateModel Template
        {
            get { return this.template; }
            set
            {
                this.template = value;
                this.OnPropertyChanged(() => this.Template);
            }
        }

        private IntegrationKindModel kind;
        public IntegrationKindModel Kind
        {
            get { return this.kind; }
            set
            {
                this.kind = value;
                this.OnPropertyChanged(() => this.Kind);
            }
        }

        private SiteModel site;
        public SiteModel Site
        {
            get { return this.site; }
            set
            {
                this.site = value;
                this.OnPropertyChanged(() => this.Site);
            }
        }

        private CardiomaxCardModel cardiomaxCardModel;
        public CardiomaxCardModel CardiomaxCardModel
        {
            get { return this.cardiomaxCardModel; }
            set
            {
                this.cardiomaxCardModel = value;
                this.OnPropertyChanged(() => this.CardiomaxCardModel);
            }
        }

        /// <summary>
        /// Readonly, so the setter copies items into this instance instead of replacing it.
        /// </summary>
        private readonly ObservableCollection<OrganizationModel> organizations = new ObservableCollection<OrganizationModel>();
        public ObservableCollection<OrganizationModel> Organizations
        {
            get { return this.organizations; }
            set
            {
                // Returning on the same instance matters: Clear would otherwise empty the source
                // before it is copied.
                if (Equals(value, this.organizations))
                {
                    return;
                }
                this.organizations.Clear();
                value.ForEach(org => this.organizations.Add(org));
            }
        }

        private DriverModel driver;
        public DriverModel Driver
        {
            get { return this.driver; }
            set
            {
                // Compares with !=, so a repeat assignment of the same driver skips both the
                // re-sorting below and the change notification.
                if (this.driver != value)
                {
                    this.driver = value;
                    if (this.driver != null)
                    {
                        // Replaces the driver's Settings with a new collection sorted by
                        // DisplayName, or an empty one when Settings is null. This changes the
                        // DriverModel passed in, so any other holder of that object sees the
                        // sorted list too; settings named Port, Baud, Address come back as
                        // Address, Baud, Port.
                        this.driver.Settings = new ObservableCollection<SettingModel>(value.Settings?.OrderBy(s => s.DisplayName) ?? Enumerable.Empty<SettingModel>());
                    }
                    this.OnPropertyChanged(() => this.Driver);
                }
            }
        }

        private ModuleModel module;
        public ModuleModel Module
        {
            get { return this.module; }
            set
            {
                this.module = value;
                this.OnPropertyChanged(() => this.Module);
            }
        }

        private readonly ObservableCollection<EventModel> events = new ObservableCollection<EventModel>();
        public ObservableCollection<EventModel> Events
        {
            get { return this.events; }
            set
            {
                // Same-instance guard as for Organizations; Events likewise raises no property
                // change of its own.
                if (Equals(value, this.events))
                {
                    return;
                }
                this.events.Clear();
                value.ForEach(em => this.events.Add(em));
            }
        }


        private readonly ObservableCollection<EventElementModel> eventElements = new ObservableCollection<EventElementModel>();
        public ObservableCollection<EventElementModel> EventElements
        {
            get { return this.eventElements; }
            set
            {
                if (Equals(value, this.eventElements))
                {
                    return;
                }
                this.eventElements.Clear();

                // Only elements whose AllowConfiguration is false are kept; given three elements
                // of which one allows configuration, two end up in the collection.
                value.Where(v => !v.AllowConfiguration).ForEach(eem => this.eventElements.Add(eem));

                // Unlike Organizations and Events, this setter also reports the property itself
                // after the refill.
                this.OnPropertyChanged(() => this.EventElements);
            }
        }


        private bool hasPendingChanges;
        public bool HasPendingChanges
        {
            get { return this.hasPendingChanges; }
            set
            {
                this.hasPendingChanges = value;
                this.OnPropertyChanged(() => this.HasPendingChanges);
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
        /// The setter stores the XElement reference, so later edits made to that element are not
        /// reported through this property.
        /// </summary>
        private XElement extensionData;
        public XElement ExtensionData
        {
            get { return this.extensionData; }
            set
            {
                this.extensionData = value;
                this.OnPropertyChanged(() => this.ExtensionData);
            }
        }

        private string deviceName;
        public string DeviceName
        {
            get { return this.deviceName; }
            set
            {
                this.deviceName = value;
                this.OnPropertyChanged(() => this.DeviceName);
            }
        }
    }
}
