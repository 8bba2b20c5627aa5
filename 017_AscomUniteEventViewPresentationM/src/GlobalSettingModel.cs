/*
 * One global setting: an id, a description, a typed key and its value held as text.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
	public class GlobalSettingModel
	{
		public int Id { get; set; }
	    public string Description { get; set; }
	    public GlobalSettingTypeEnumModel Key { get; set; }
	    public string Value { get; set; }
	}
}
