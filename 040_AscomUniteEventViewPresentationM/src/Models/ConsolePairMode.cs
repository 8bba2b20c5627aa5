namespace Ascom.Unite.EventView.Presentation.Module.Models
{
    /// <summary>
    /// Pairing state of a staff console as seen from the selected view client.
    /// </summary>
    public enum ConsolePairMode
    {
        NotPaired,

        PairedWithThisViewClient,

        PairedWithOtherViewClient,
    }
}
