namespace Ascom.Unite.Presentation.SystemSetup.Controls
{
    /// <summary>
    /// State of the select user control.
    /// </summary>
    public enum ControlStatusEnum
    {
        Unknown,
        Show,
        Ok,
        Cancel,
        NotFound
    }
}
