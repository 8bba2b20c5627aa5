using Newtonsoft.Json;

namespace Ascom.Unite.EventAggregator.UtilityLibrary
{
	public static class ObjectHelper
	{
		/// <summary>
		/// Method to create a deep copy of an object.
		/// </summary>
		/// <typeparam name="T">Generic type which shall be castable to .NET (CLR) objects.</typeparam>
		/// <param name="obj">Reference to the object to copy.</param>
		/// <returns>Deep copy of the object.</returns>
		public static T DeepCopy<T>(T obj)
		{
			if (obj == null) return default;
			// The copy goes through JSON with default settings. Only members that Json.NET
			// serializes survive, and shared references become separate copies.
			var str = JsonConvert.SerializeObject(obj);
			return JsonConvert.DeserializeObject<T>(str);
		}
	}
}
