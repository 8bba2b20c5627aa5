#region

using Ascom.Unite.Presentation.Facades.Models;
using System.Collections.Generic;

#endregion

namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    /// <summary>
    /// The source need model.
    /// </summary>
    public class SourceNeedModel : NotificationModel
    {
        private int id;
        private int moduleId;
        private int sourceId;
        private string description;
        private IEnumerable<int> organizationIds;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// Gets or sets the module id.
        /// </summary>
        public int ModuleId
        {
            get
            {
                return this.moduleId;
            }

            set
            {
                this.moduleId = value;
                this.OnPropertyChanged(() => this.ModuleId);
            }
        }

        /// <summary>
        /// Gets or sets the source id.
        /// </summary>
        public int SourceId
        {
            get
            {
                return this.sourceId;
            }

            set
            {
                this.sourceId = value;
                this.OnPropertyChanged(() => this.SourceId);
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.OnPropertyChanged(() => this.Description);
            }
        }

        /// <summary>
        /// Gets or sets the organization ids.
        /// </summary>
        public IEnumerable<int> OrganizationIds
        {
            get
            {
                return this.organizationIds;
            }

            set
            {
                this.organizationIds = value;
                this.OnPropertyChanged(() => this.OrganizationIds);
            }
        }

        /// <summary>
        /// The equals.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Subclasses pass the is-check as well, so a derived instance with the same Id
            // compares equal.
            if (obj == null || !(obj is SourceNeedModel))
            {
                return false;
            }

            // Identity is by Id only; Description, ModuleId and the other fields are ignored.
            return ((SourceNeedModel)obj).Id == this.Id;
        }

        /// <summary>
        /// The get hash code.
        /// </summary>
        /// <returns>
        /// The hash code.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash matches Equals by using Id, so do not change Id while the instance sits in
            // a hashed collection.
            return this.Id;
        }
    }
}
