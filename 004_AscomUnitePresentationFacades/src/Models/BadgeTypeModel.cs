/*
 * Holds a badge type's numeric identifier and display text as a bindable model built on
 * TimestampModel. Each setter stores the value and then calls OnPropertyChanged, even when the new
 * value equals the old one.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Public types

    public class BadgeTypeModel : TimestampModel {
        #region Public properties

        public int Id {
            get {
                return this.id;
            }
            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public string Text {
            get {
                return this.text;
            }
            set {
                this.text = value;
                this.OnPropertyChanged(() => this.Text);
            }
        }

        #endregion

        #region Non-public properties

        private int id;

        private string text;

        #endregion
    }

    #endregion
}
