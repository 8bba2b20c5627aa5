/*
 * Result of copying one catch-net procedure: it pairs the procedure with a Deleted flag, and both
 * raise change notification when set. They start as null and false because the constructor does
 * nothing.
 */
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class CopyCatchNetProceduresResultModel : NotificationModel
    {
        private bool deleted;
        public bool Deleted
        {
            get { return deleted; }
            set
            {
                deleted = value;
                OnPropertyChanged(() => Deleted);
            }
        }

        private CatchNetProcedureModel catchNetProcedure;
        public CatchNetProcedureModel CatchNetProcedure
        {
            get { return catchNetProcedure; }
            set
            {
                catchNetProcedure = value;
                OnPropertyChanged(() => CatchNetProcedure);
            }
        }

		#region Constructors

        public CopyCatchNetProceduresResultModel()
        {
        }

        #endregion Constructors
    }
}
