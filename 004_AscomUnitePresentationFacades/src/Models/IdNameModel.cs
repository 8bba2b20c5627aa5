using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Represent a commonly needed model for wrapping any type of information that has an Id and a Name.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class IdNameModel : NotificationModel
    {
        private int id;
        private string name;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public int Id
        {
            get => this.id;
            // SetProperty stores the value and notifies, which in Prism happens only when the
            // value differs from the current one. That differs from the other models, which notify
            // on every set.
            set => this.SetProperty(ref this.id, value);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get => this.name;
            set => this.SetProperty(ref this.name, value);
        }
    }
}
