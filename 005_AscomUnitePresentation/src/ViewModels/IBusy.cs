namespace Ascom.Unite.Presentation.ViewModels
{
    /// <summary>
    /// Busy state kept per source; busy while any source is set.
    /// </summary>
    public interface IBusy
    {
        bool IsBusy { get; }

        void Clear();

        void SetBusyState(string source, bool state = true);

        bool CheckIfBusy(string source);
    }
}
