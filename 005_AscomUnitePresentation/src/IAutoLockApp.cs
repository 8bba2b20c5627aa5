namespace Ascom.Unite.Presentation
{
    using System.Threading.Tasks;

    /// <summary>
    /// An application that locks itself after the set idle time (AutoLockControl).
    /// </summary>
    public interface IAutoLockApp
    {
        /// <summary>Idle minutes before the lock; 0 turns auto-lock off.</summary>
        int AutoLockMinutes { get; }

        /// <summary>Seconds before the lock during which the coming lock is shown and any input stops it.</summary>
        int AutoLockWarningSeconds { get; }

        Task LoadAutoLockSettingsAsync();

        void Logout();
    }
}
