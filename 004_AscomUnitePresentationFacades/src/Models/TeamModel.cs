/*
 * Holds a team for binding: each setter stores its value and raises a change notification, and
 * ToString gives a short text of the name and kind.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    public class TeamModel : TimestampModel {
        #region Fields

        private int id;
        private string name;
        private TeamKind kind;
        private bool useRoles;
        /// <summary>
        /// Held by reference, so changes made inside the assignment area model do not raise
        /// AssignmentArea on this team.
        /// </summary>
        private AssignmentAreaModel assignmentArea;

        #endregion

        #region Public Properties

        public int Id {
            get => this.id;

            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public string Name {
            get => this.name;

            set {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        public TeamKind Kind {
            get => this.kind;

            set {
                this.kind = value;
                this.OnPropertyChanged(() => this.Kind);
            }
        }

        public bool UseRoles {
            get => this.useRoles;

            set {
                this.useRoles = value;
                this.OnPropertyChanged(() => this.UseRoles);
            }
        }

        public AssignmentAreaModel AssignmentArea {
            get => this.assignmentArea;

            set {
                this.assignmentArea = value;
                this.OnPropertyChanged(() => this.AssignmentArea);
            }
        }

        #endregion

        /// <summary>
        /// Uses string.Format with the current culture. A null Name leaves the part before " Kind:"
        /// empty, because string.Format writes null as an empty string.
        /// </summary>
        public override string ToString() {
            return string.Format("{0} Kind: {1}", this.Name, this.Kind);
        }
    }

}
