namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for for domain Category. Partially represents the DTO Category. USED in Unite Mobile Manager.
    /// </summary>
    public class CategoryModel : TimestampModel
    {
        /// <summary>
        /// DisplayName reads this field, so Module should be set before DisplayName is shown.
        /// </summary>
        private ModuleModel module;

        #region Properties

        /// <summary>
        /// Gets/sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        private int id;
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Gets/sets the identifier on the module, which this category belongs to. This identifier can be used by the client to more efficiently
        /// remap categories of daisychained modules.
        /// </summary>
        /// <value>
        /// The module category id.
        /// </value>
        private int moduleCategoryId;
        public int ModuleCategoryId
        {
            get { return moduleCategoryId; }
            set
            {
                moduleCategoryId = value;
                OnPropertyChanged(() => ModuleCategoryId);
            }
        }

        /// <summary>
        /// Gets/sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
                // DisplayName is derived from Name, so it is notified too. A change of Module does
                // not notify DisplayName.
                OnPropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Gets the display name, which consists of Name + the name of the module this category belongs to.
        /// Make sure that the Module property is set before retrieving the DisplayName.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public string DisplayName
        {
            get
            {
                // With no module, the result ends in "()", for example "Fire ()".
                return string.Format("{0} ({1})", Name, Module != null ? Module.Name : string.Empty);
            }
        }

        /// <summary>
        /// Gets/sets the IP.
        /// </summary>
        /// <value>
        /// The IP.
        /// </value>
        private string ip;
        public string Ip
        {
            get { return ip; }
            set
            {
                ip = value;
                OnPropertyChanged(() => Ip);
            }
        }

        /// <summary>
        /// Gets/sets the service.
        /// </summary>
        /// <value>
        /// The service.
        /// </value>
        private string service;
        public string Service
        {
            get { return service; }
            set
            {
                service = value;
                OnPropertyChanged(() => Service);
            }
        }

        /// <summary>
        /// Gets/sets the service extension.
        /// </summary>
        /// <value>
        /// The service extension.
        /// </value>
        private string serviceExtension;
        public string ServiceExtension
        {
            get { return serviceExtension; }
            set
            {
                serviceExtension = value;
                OnPropertyChanged(() => ServiceExtension);
            }
        }

        /// <summary>
        /// Gets/sets a value indicating whether broadcast is enabled or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if broadcast is enabled; otherwise, <c>false</c>.
        /// </value>
        private bool broadCast;
        public bool BroadCast
        {
            get { return broadCast; }
            set
            {
                broadCast = value;
                OnPropertyChanged(() => BroadCast);
            }
        }

        /// <summary>
        /// Gets/sets a value indicating whether multi cast is enabled or not.
        /// </summary>
        /// <value>
        ///   <c>true</c> if multi cast is enabled; otherwise, <c>false</c>.
        /// </value>
        private bool multiCast;
        public bool MultiCast
        {
            get { return multiCast; }
            set
            {
                multiCast = value;
                OnPropertyChanged(() => MultiCast);
            }
        }

        /// <summary>
        /// A reference to the module this category belongs to.
        /// </summary>
        public ModuleModel Module
        {
            get
            {
                return module;
            }
            set
            {
                module = value;
                OnPropertyChanged(() => Module);
            }
        }
        #endregion

        #region Compare Methods for Helios Data Synchronization

        /// <summary>
        /// Equality by Id alone, and only for the same concrete type. Two categories with different
        /// names but the same Id count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            return Id == ((CategoryModel)obj).Id;
        }

        /// <summary>
        /// The hash follows Id, so Id must not change while the object is stored in a hashed
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
        #endregion
    }
}
