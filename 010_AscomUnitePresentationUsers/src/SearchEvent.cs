/*
 * Carries a single search text string, held in SearchFor.
 */
namespace Ascom.Unite.Presentation.Users
{
    public class SearchEvent
    {
        public string SearchFor { get; set; }
    }
}
