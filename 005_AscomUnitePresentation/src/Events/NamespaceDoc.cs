namespace Ascom.Unite.Presentation.Events
{
    /// <summary>
    /// Publish/Subscribe event classes.
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
