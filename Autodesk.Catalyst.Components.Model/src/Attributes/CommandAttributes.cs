using System;

namespace Autodesk.Catalyst.Components.Model.Attributes
{
    /// <summary>
    /// Marks a command class with the identifier it runs under and the category it is listed in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandAttribute : Attribute
    {
        public CommandAttribute(string uniqueIdentifier)
        {
            UniqueIdentifier = uniqueIdentifier;
        }

        public string UniqueIdentifier { get; private set; }

        public string Category { get; set; }
    }

    /// <summary>
    /// Marks a command that acts on the component it is invoked on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IsContextComponentCommandAttribute : Attribute
    {
    }

    /// <summary>
    /// Places a command in a named context (a group of commands shown together) at an ordinal;
    /// whether it shows there.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OrderedContextAttribute : Attribute
    {
        public OrderedContextAttribute(string contextName, int ordinal, bool visible)
        {
            ContextName = contextName;
            Ordinal = ordinal;
            Visible = visible;
        }

        public string ContextName { get; private set; }

        public int Ordinal { get; private set; }

        public bool Visible { get; private set; }
    }

    /// <summary>
    /// Names the small and large images of a command in its assembly's resources.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ImagesAttribute : Attribute
    {
        public string SmallImage { get; set; }

        public string LargeImage { get; set; }
    }

    /// <summary>
    /// Marks a command whose controls show as pressed while it runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ToggleStateAttribute : Attribute
    {
    }
}
