namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// The User Assignment facade.
    /// </summary>
    public class UserAssignmentFacade
    {
        /// <summary>
        /// Created lazily on the first read of Instance unless a setter supplied one first.
        /// </summary>
        private static IUserAssignmentFacade instance;

        #region Static Property
        /// <summary>
        /// Get or set a facade instance.
        /// </summary>
        public static IUserAssignmentFacade Instance
        {
            get
            {
                // The null check and assignment are not synchronized, so concurrent first reads
                // may each create an instance.
                return instance ?? (instance = new UserAssignmentFacadeWeb());
            }
            set
            {
                // Assigning null makes the next read create a new UserAssignmentFacadeWeb.
                instance = value;
            }
        }

        #endregion
    }
}
