/*
 * Adds user-level attributes to a routed address: a Unite ID, a user number, a call ID and a
 * validated flag. The Max values 2147483647 and 4294967295 are int.MaxValue and uint.MaxValue, the
 * full non-negative ranges of the property types.
 */
namespace Ascom.Unite.ServiceApplicationProtocol
{
	[AsapNoInheritence]
	public class UniteAddressWithUserAndRouting : UniteAddressWithRouting
	{
		#region Public Properties

		[AsapNumber(Path = "@uniteId", Min = 0, Max = 2147483647)]
		public int UniteId { get; set; }

		[AsapNumber(Path = "@user", Min = 0, Max = 4294967295)]
		public uint UusId { get; set; }

		[AsapString(Path = "@callId", MinLength = 1, MaxLength = 50)]
		public string CallId { get; set; }

		/// <summary>
		/// Declared with the value "yes" for the flag attribute.
		/// </summary>
		[AsapFlag(Path = "@validated", Value = "yes")]
		public bool Validated { get; set; }

		#endregion
	}
}
