// Stand-in for ParadoxNotion.Design's editor attributes (library not available here): they only label tasks and nodes.
using System;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public readonly string name;
        public readonly int priority;
        public NameAttribute(string name, int priority = 0) { this.name = name; this.priority = priority; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public readonly string category;
        public CategoryAttribute(string category) { this.category = category; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;
        public DescriptionAttribute(string description) { this.description = description; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class IconAttribute : Attribute
    {
        public readonly string iconName;
        public readonly bool fixedColor;
        public IconAttribute(string iconName = "", bool fixedColor = false) { this.iconName = iconName; this.fixedColor = fixedColor; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ColorAttribute : Attribute
    {
        public readonly string hexColor;
        public ColorAttribute(string hexColor) { this.hexColor = hexColor; }
    }
}
