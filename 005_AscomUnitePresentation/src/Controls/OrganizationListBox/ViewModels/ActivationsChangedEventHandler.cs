namespace Ascom.Unite.Presentation.Controls.OrganizationListBox.ViewModels
{
    /// <summary>
    /// Handler of the ActivationsChanged events of the organization lists and trees.
    /// </summary>
    public delegate void ActivationsChangedEventHandler(object sender, ActivationEventArgs e);
}
