namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Logout contract that can carry the command line to restart with. StartupArgs is settable so
    /// the caller can supply the original arguments.
    /// </summary>
    public interface IClaimsIdentityManagerLogout
    {
        /// <summary>
        /// Startup arguments.
        /// </summary>
        string[] StartupArgs { get; set; }

        /// <summary>
        /// Logs out using the provided command line parameters.
        /// </summary>
        /// <param name="restartCommandLineParameters">The command line parameters.</param>
        void LogoutWithCommandLineParameters(string restartCommandLineParameters);
    }
}
