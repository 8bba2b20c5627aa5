// Stand-in for AutoMapper 4's [IgnoreMap]: a destination member that carries it is never mapped.
using System;

namespace AutoMapper
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IgnoreMapAttribute : Attribute
    {
    }
}
