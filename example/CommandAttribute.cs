namespace Quabetix.Dex.Example
{
    using System;
    using System.Linq;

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

        /// <summary>
        /// The kinds the command is offered for, space separated; null: every kind with a plug-in.
        /// </summary>
        public string Kinds { get; set; }

        public bool IsFor(string kind, bool plugin)
        {
            return Kinds == null ? plugin : Kinds.Split(' ').Contains(kind);
        }
    }
}
