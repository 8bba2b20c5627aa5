/*
 * Marker attribute for properties only; it holds no data or behavior.
 */
using System;

namespace Ascom.Unite.Services.Data.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotAuditAttribute : Attribute
    {

    }
}
