/*
 * Marker attribute with no members, allowed once per method and not inherited by overrides.
 */
using System;

namespace Ascom.Unite.Services.Authorization
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class RequireAuthenticationAttribute : Attribute, IRequireAttribute
    {
    }
}
