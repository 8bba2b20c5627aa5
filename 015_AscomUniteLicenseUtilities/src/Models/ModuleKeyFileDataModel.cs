/*
 * Holds the customer and module key read from a module key file.
 */
namespace Ascom.Unite.License.Utilities.Models
{
    public class ModuleKeyFileDataModel
    {
        public string Customer { get; set; }
        public string ModuleKey { get; set; }
    }
}
