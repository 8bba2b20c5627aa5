/*
 * Holds one shared IWorkShiftFacade, which is created lazily as a WorkShiftFacadeWeb unless
 * another is assigned first.
 */
namespace Ascom.Unite.Presentation.Facades {
    public class WorkShiftFacade {
        private static IWorkShiftFacade instance;

        public static IWorkShiftFacade Instance {
            get {
                return instance ?? (instance = new WorkShiftFacadeWeb());
            }
            set {
                // If null is assigned, the next read creates a new WorkShiftFacadeWeb.
                instance = value;
            }
        }
    }
}
