// Replacement for UnityDI's [Dependency]: marks a field (of any access) that Container.BuildUp fills.
using System;

namespace UnityDI
{
    [AttributeUsage(AttributeTargets.Field)]
    public class DependencyAttribute : Attribute
    {
    }
}
