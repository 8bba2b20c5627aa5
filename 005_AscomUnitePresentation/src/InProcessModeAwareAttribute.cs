using System;

namespace Ascom.Unite.Presentation;

/// <summary>
/// Specifies the demand for the in-process mode. This class cannot be inherited.
/// </summary>
/// <seealso cref="Attribute" />
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class InProcessModeAwareAttribute : Attribute
{
	/// <summary>
	/// Initializes a new instance of the <see cref="InProcessModeAwareAttribute"/> class.
	/// </summary>
	/// <param name="requiredValue">The required value for the in-process mode.</param>
	public InProcessModeAwareAttribute(bool requiredValue)
	{
		// Each use of the attribute declares a single in-process mode value, either true or false.
		this.RequiredValue = requiredValue;
	}

	/// <summary>
	/// Gets the required value.
	/// </summary>
	/// <value>The required value.</value>
	public bool RequiredValue { get; }
}
