namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Wrapper class for using FacadeBase outside of WPF's MVVM-pattern by using a static instance variable.
    /// </summary>
    public class EhrManagementFacade : FacadeBase
    {
        private static IEhrManagementFacade instance;

        /// <summary>
        /// Gets or sets the wrapped instance of FacadeBase.
        /// </summary>
        public static IEhrManagementFacade Instance
        {
            // Created lazily on first read. Assigning a value (for example a test double) before
            // the first read means the default web facade is never built.
            get { return instance ?? (instance = new EhrManagementFacadeWeb()); }
            set { instance = value; }
        }
    }
}
