/*
 * Tags a class with a fixed name string that Name reads back; it applies to classes only.
 */
using System;

namespace Velranex.Core.Dtos.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BaseNameAttribute : Attribute
    {
        public string Name { get; }
        public BaseNameAttribute(string name) { Name = name; }
    }
}
