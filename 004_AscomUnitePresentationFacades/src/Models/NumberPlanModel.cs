/*
 * Represents a number plan as an identifier plus the sites it covers, on top of TimestampModel.
 * Both setters store the value and call OnPropertyChanged on every assignment, without comparing
 * it to the old value.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Imported types

    using Ascom.Unite.Presentation.Facades.Models;
    using System.Collections.Generic;

    #endregion

    #region Public types

    public class NumberPlanModel : TimestampModel {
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

        public IEnumerable<SiteModel> Sites {
            get {
                return this.sites;
            }
            set {
                // The sequence is kept by reference, so only reassigning Sites reports a change;
                // items added to that sequence later do not.
                this.sites = value;
                this.OnPropertyChanged(() => this.Sites);
            }
        }

        #endregion

        #region Non-public properties

        private int id;

        private IEnumerable<SiteModel> sites;

        #endregion
    }

    #endregion
}
