/*
 * Holds the outcome of a three-way prompt, created through one factory per outcome, and converts
 * to bool so callers can test that the prompt was not canceled.
 */
using System.Windows;

namespace Ascom.Unite.Assign.Controls
{
    public class Confirmation
    {
        public bool Accepted { get; private set; }

        public bool Declined { get; private set; }

        public bool Canceled { get; private set; }

        public static Confirmation AsAccepted() => new Confirmation
        {
            Accepted = true
        };

        public static Confirmation AsDeclined() => new Confirmation
        {
            Declined = true
        };

        public static Confirmation AsCanceled() => new Confirmation
        {
            Canceled = true
        };

        /// <summary>
        /// Accepted and declined both give true, and only a canceled result gives false.
        /// </summary>
        public static implicit operator bool(Confirmation result)
        {
            return !result.Canceled;
        }
    }
}
