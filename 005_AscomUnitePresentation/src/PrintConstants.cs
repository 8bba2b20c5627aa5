namespace Ascom.Unite.Presentation
{
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Class PrintConstants.
	/// </summary>
	public static class PrintConstants
	{
		/// <summary>
		/// The default font family
		/// </summary>
		public static readonly FontFamily DefaultFontFamily = new FontFamily("Tahoma");

		/// <summary>
		/// Landscape page margin
		/// </summary>
		public static readonly Thickness LandscapePageMargin = new Thickness
		{
			Top = 70,
			Left = 35,
			Right = 35,
			Bottom = 35,
		};

		/// <summary>
		/// Portrait page margin
		/// </summary>
		public static readonly Thickness PortraitPageMargin = new Thickness
		{
			Top = 35,
			Left = 70,
			Right = 70,
			Bottom = 35,
		};

		/// <summary>
		/// The page margin
		/// </summary>
		public const int PageMargin = 35;

		/// <summary>
		/// The page width a4
		/// </summary>
		public const int PageWidthA4 = 700;

		/// <summary>
		/// The page width letter
		/// </summary>
		public const int PageWidthLetter = 720;

		/// <summary>
		/// The page height a4
		/// </summary>
		public const int PageHeightA4 = 1056;

		/// <summary>
		/// The page height letter
		/// </summary>
		public const int PageHeightLetter = 992;
	}
}
