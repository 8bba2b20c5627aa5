/*
 * Adds a two-digit-year time attribute and a status number to the user-and-routing address. The
 * status Default of -1 lies below its Min of 0.
 */
using System;

namespace Ascom.Unite.ServiceApplicationProtocol
{
	[AsapNoInheritence]
	public class UniteAddressWithUserAndStatus : UniteAddressWithUserAndRouting
	{
		#region Public Properties

		[AsapTime(Path = "@time", Format = AsapTimeAttribute.TimeFormat.TwoDigitYear)]
		public DateTime Time { get; set; }

		[AsapNumber(Path = "@status", Min = 0, Max = 999, Default = -1)]
		public int Status { get; set; }

		#endregion
	}
}
