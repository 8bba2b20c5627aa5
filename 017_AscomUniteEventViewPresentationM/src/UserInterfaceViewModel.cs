/*
 * Bindable description of one view in a client's view list: its id, type, name, default and
 * selection flags, priority filter and sort order. Each notifying setter ignores equal values, and
 * EventViewClientSettings_Id is a plain property with no notification. CalculateFingerprint in the
 * settings model reads Id, IsDefault, PriorityFilter and PrioritySort, so edits to Name, Type or
 * IsSelected leave that fingerprint unchanged.
 */
using Prism.Mvvm;

namespace Ascom.Unite.EventView.Presentation.Models
{
	public class UserInterfaceViewModel : BindableBase
	{
	    private bool isSelected;
	    private ClientEventPriorityFilterEnumModel priorityFilter;
	    private int id;
	    private ViewTypeModel type;
	    private bool isDefault;
	    private int prioritySort;
	    private string name;

		public int Id
        {
			get { return id; }
            set 
			{ 
				if (value== id) { return; } 
				id = value; 

				OnPropertyChanged(() => Id);

			}
        }

        public int EventViewClientSettings_Id { get; set; }


		public ViewTypeModel Type
        {
			get { return type; }
            set 
			{ 
				if (value== type) { return; } 
				type = value; 

				OnPropertyChanged(() => Type);

			}
        }

		public virtual bool IsDefault
		{
			get
			{ 
				return isDefault;
			}
			set
			{
				if (value.Equals(isDefault))
				{					  
					return;
				} 
				isDefault = value; 
				OnPropertyChanged(() => IsDefault);
			}
		}
        
		public virtual int PrioritySort
		{
			get
			{ 
				return prioritySort;
			}
			set
			{
				if (value.Equals(prioritySort))
				{					  
					return;
				} 
				prioritySort = value; 
				OnPropertyChanged(() => PrioritySort);
			}
		}

		public T GetPrioritySort<T>()
		{
			// Boxes the int and unboxes it as T, so this works when T is int, an int-backed enum
			// or object. GetPrioritySort<long>() throws InvalidCastException, because unboxing
			// needs the exact type.
			return (T) (object) PrioritySort;
		}


		public virtual ClientEventPriorityFilterEnumModel PriorityFilter
        {
			get { return priorityFilter; }
            set 
			{ 
				if (value== priorityFilter) { return; } 
				priorityFilter = value; 

				OnPropertyChanged(() => PriorityFilter);

			}
        }

	    public virtual bool IsSelected
	    {
		    get
		    {
			    return isSelected;
		    }
		    set
		    {
			    if (value.Equals(isSelected))
			    {
				    return;
			    }

			    isSelected = value;
			    OnPropertyChanged(() => IsSelected);
		    }

	    }

        public virtual string Name
        {
			get
			{ 
				return name;
			}
			set
			{
				if (value == name)
				{					  
					return;
				} 
				name = value; 

				OnPropertyChanged(() => Name);
			}
		}

	}
}
