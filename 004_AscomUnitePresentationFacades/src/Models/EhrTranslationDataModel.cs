/*
 * Holds one row of a translation table: an id, a source value, its translation, a default flag and
 * a comment. Each setter calls OnPropertyChanged unconditionally.
 */
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class EhrTranslationDataModel : NotificationModel
    {
        private int id;
        public int Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => Id);
            }
        }

        private string value;
        public string Value
        {
            // A getter has no implicit value parameter, so this reads the field. In the setter
            // below, value is the argument, and this.value is needed to reach the field.
            get { return value; }
            set
            {
                this.value = value;
                this.OnPropertyChanged(() => Value);
            }
        }

        private string translation;
        public string Translation
        {
            get { return this.translation; }
            set
            {
                this.translation = value;
                this.OnPropertyChanged(() => Translation);
            }
        }

        /// <summary>
        /// Backs the Default property and is stored and notified like the other fields.
        /// </summary>
        private bool useDefault;
        public bool Default
        {
            get { return this.useDefault; }
            set
            {
                this.useDefault = value;
                this.OnPropertyChanged(() => Default);
            }
        }


        private string comment;
        public string Comment
        {
            get { return this.comment; }
            set
            {
                this.comment = value;
                this.OnPropertyChanged(() => Comment);
            }
        }
    }
}
