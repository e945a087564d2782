using System;

namespace S
{
    /// <summary>
    /// Marks a method that sends a shared command.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SharedCommandAttribute : Attribute
    {
        public SharedCommandAttribute(string description)
        {
        }
    }
}
