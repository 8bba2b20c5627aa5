/*
 * A named boolean client setting; only Value raises change notification, so bindings on Id, Name,
 * Description or PropertyType don't refresh after construction.
 */
using Prism.Mvvm;

namespace Ascom.Unite.EventView.Presentation.Models
{
	public class EventViewClientSettingPropertyModel : BindableBase
	{
		public int Id { get; set; }
		public string Description { get; set; }
		public EventViewClientSettingPropertyTypeEnumModel PropertyType { get; set; }
		public string Name { get; set; }

		private bool val;
		public bool Value
		{
			get { return val; }
			set
			{
				if (value == val)
				{
					return;
				}
				val = value;
				OnPropertyChanged(() => Value);
			}
		}
	}
}
