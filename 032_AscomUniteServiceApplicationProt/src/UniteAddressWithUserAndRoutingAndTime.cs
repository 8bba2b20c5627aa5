/*
 * Adds a time attribute with a two-digit year to the user-and-routing address attributes.
 */
using System;
namespace Ascom.Unite.ServiceApplicationProtocol
{
	[AsapNoInheritence]
	public class UniteAddressWithUserAndRoutingAndTime : UniteAddressWithUserAndRouting
	{
		#region Public Properties

		[AsapTime(Path = "@time", Format = AsapTimeAttribute.TimeFormat.TwoDigitYear)]
		public DateTime Time { get; set; }

		#endregion
	}
}
