// Stand-in for the ObjectBuilder attributes that the Composite UI Application Block's WorkItem honours when it builds an object.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>Marks the constructor the WorkItem calls when a class has several.</summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute
    {
    }

    /// <summary>Marks a property or parameter that the WorkItem fills with a newly built object.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class CreateNewAttribute : Attribute
    {
    }
}
