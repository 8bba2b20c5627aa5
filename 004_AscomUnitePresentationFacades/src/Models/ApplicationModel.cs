/*
 * Describes one application as a bindable object: its Guid identifier, description, module name
 * and type, active flag, version text and the XapName value. Every setter assigns its backing
 * field and then raises a change notification for that property with no equality check, so
 * assigning an unchanged value notifies again.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class ApplicationModel : NotificationModel
    {
        #region Properties

        /// <summary>
        /// Until set, the identifier holds Guid.Empty, the default for a Guid field.
        /// </summary>
        private Guid applicationIdentifier;

        public Guid ApplicationIdentifier
        {
            get
            {
                return applicationIdentifier;
            }
            set
            {
                applicationIdentifier = value;
                OnPropertyChanged(() => ApplicationIdentifier);
            }
        }


        private string description;

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        private string xapName;

        public string XapName
        {
            get
            {
                return xapName;
            }
            set
            {
                xapName = value;
                OnPropertyChanged(() => XapName);
            }
        }

        /// <summary>
        /// ModuleName and ModuleType are plain strings; nothing here ties them to each other or to
        /// XapName.
        /// </summary>
        private string moduleName;

        public string ModuleName
        {
            get
            {
                return moduleName;
            }
            set
            {
                moduleName = value;
                OnPropertyChanged(() => ModuleName);
            }
        }

        private string moduleType;

        public string ModuleType
        {
            get
            {
                return moduleType;
            }
            set
            {
                moduleType = value;
                OnPropertyChanged(() => ModuleType);
            }
        }

        /// <summary>
        /// Defaults to false, so a new instance reads as inactive until IsActive is assigned.
        /// </summary>
        private bool isActive;

        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
                OnPropertyChanged(() => IsActive);
            }
        }

        /// <summary>
        /// Version is kept as free text here; nothing parses or validates its format.
        /// </summary>
        private string version;

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                OnPropertyChanged(() => Version);
            }
        }

        #endregion
    }
}
