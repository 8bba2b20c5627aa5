// Stand-in for the AutoMapper 4 member accessor: names the destination property a type map entry is for.
using System.Reflection;

namespace AutoMapper.Internal
{
    public class PropertyAccessor
    {
        public PropertyAccessor(PropertyInfo propertyInfo)
        {
            Name = propertyInfo.Name;
        }

        public string Name { get; }
    }
}
