namespace Quabetix.Dex.Example
{
    using System;

    /// <summary>
    /// Marks a host method as a typed command: the method takes the words after the command name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal class CommandAttribute : Attribute
    {
        public CommandAttribute(string name, string usage)
        {
            Name = name;
            Usage = usage;
        }

        public string Name { get; }

        public string Usage { get; }
    }
}
