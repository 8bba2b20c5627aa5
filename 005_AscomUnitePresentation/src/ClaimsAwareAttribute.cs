/*
 * Tags a class with a claim type and claim value pair, both fixed at construction and exposed
 * read-only; AllowMultiple lets one class carry several such pairs.
 */
namespace Ascom.Unite.Presentation
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ClaimsAwareAttribute : Attribute
    {
        private readonly string claimType;
        private readonly string claimValue;

        public ClaimsAwareAttribute(string claimType, string claimValue)
        {
            this.claimType = claimType;
            this.claimValue = claimValue;
        }

        public string ClaimType
        {
            get
            {
                return claimType;
            }
        }

        public string ClaimValue
        {
            get
            {
                return claimValue;
            }
        }
    }
}
