using System;

namespace Editor.Standards
{
    /// <summary>
    /// Marks a property accessor that tools reading the code (debugger views, code generation)
    /// skip; the action tells what they leave out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public class DebuggerHideAttribute : Attribute
    {
        private readonly StandardActions _action;

        public DebuggerHideAttribute(StandardActions action)
        {
            _action = action;
        }

        public StandardActions Action
        {
            get { return _action; }
        }
    }
}
