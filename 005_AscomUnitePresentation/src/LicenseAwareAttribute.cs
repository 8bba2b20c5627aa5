namespace Ascom.Unite.Presentation
{
	using System;

	/// <summary>
	/// Class LicenseAwareAttribute. This class cannot be inherited.
	/// Implements the <see cref="System.Attribute" />
	/// </summary>
	/// <seealso cref="System.Attribute" />
	/// <remarks>Initializes a new instance of the <see cref="LicenseAwareAttribute"/> class.</remarks>
	/// <param name="softwareType">Software type.</param>
	/// <param name="key">License key.</param>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class LicenseAwareAttribute(string softwareType, string key) : Attribute
	{
		/// <summary>
		/// Used as a comparer between stored license and the value
		/// </summary>
		private readonly HasValue? comparer;

		/// <summary>
		/// License level
		/// </summary>
		private readonly int value;

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseAwareAttribute"/> class.
		/// </summary>
		/// <param name="softwareType">Software type.</param>
		/// <param name="key">License key.</param>
		/// <param name="comparer">The comparer.</param>
		/// <param name="value">The value</param>
		public LicenseAwareAttribute(string softwareType, string key, HasValue comparer, int value)
			: this(softwareType, key)
		{
			// Value and Comparer are set together, so an attribute built with the two-argument
			// form has a null Comparer and a Value of zero.
			this.value = value;
			// A null comparer means no level test applies and only the software type and key are
			// given.
			this.comparer = comparer;
		}

		/// <summary>
		/// Enum HasValue
		/// </summary>
		public enum HasValue
		{
			/// <summary>
			/// Less than
			/// </summary>
			LessThan,

			/// <summary>
			/// Equal to
			/// </summary>
			EqualTo,

			/// <summary>
			/// Greater than
			/// </summary>
			GreaterThan
		}

		/// <summary>
		/// Gets the comparer.
		/// </summary>
		/// <value>The comparer.</value>
		public HasValue? Comparer => comparer;

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <value>The value.</value>
		public int Value => value;

		/// <summary>
		/// Gets the type of the software.
		/// </summary>
		/// <value>The type of the software.</value>
		public string SoftwareType => softwareType;

		/// <summary>
		/// Gets the key.
		/// </summary>
		/// <value>The key.</value>
		public string Key => key;
	}
}
