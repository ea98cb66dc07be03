// Stand-in for ParadoxNotion.Design's editor attributes (library not available here): they only label tasks and nodes.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public readonly string name;
        public NameAttribute(string name) { this.name = name; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        /// <summary>
        /// Unlike the library's, this and the next two attributes drop their argument.
        /// </summary>
        public CategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class IconAttribute : Attribute
    {
        public IconAttribute(string iconName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ColorAttribute : Attribute
    {
        public ColorAttribute(string hexColor) { }
    }
}
