using System;

namespace GarnoNo
{
    /// <summary>
    /// Marks a field that ReferenceAssigner fills with the component of that type on the same
    /// object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AutoComponentAttribute : Attribute
    {
    }
}
