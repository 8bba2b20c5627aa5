/*
 * Route node model for an image request with a lead text, a timeout and an IPAddressIPS string.
 * Each setter raises a change notification only when the value differs.
 */
namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
public class ImageRequestModel : RouteNodeModel
{
    private string lead;
    private int timeout;
    private string iPAddressIPS;

    public ImageRequestModel()
    {
        // Replaces the unspecified template name set by the base constructor.
        ContentTemplateName = "ImageRequestTemplate";
    }

    public string IPAddressIPS { get => iPAddressIPS; set { if (iPAddressIPS != value) { iPAddressIPS = value; OnPropertyChanged(() => IPAddressIPS); } } }

    public string Lead { get => lead; set { if (lead != value) { lead = value; OnPropertyChanged(() => Lead); } } }

    public int Timeout { get => timeout; set { if (timeout != value) { timeout = value; OnPropertyChanged(() => Timeout); } } }

    /// <summary>
    /// Returns a fresh ImageRequestModel with default values.
    /// </summary>
    public RouteNodeModel GetNewModel()
    {
        return new ImageRequestModel();
    }
}
}
