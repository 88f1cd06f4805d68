namespace Sydefen.Editors.AbbTerra
{
    using System;
    using Sydefen.Definitions;

    /// <summary>
    /// EditorDescriptor zum bearbeiten eine UInt im Bereich [1..65535].
    /// </summary>
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        /// <summary>
        /// Initialize the editor descriptor udring the run time.
        /// </summary>
        /// <param name="AType">Type Value Type to deducate from the descriptor.</param>
        /// <param name="value">Object The initial value of the descriptor.</param>
        /// <param name="data">Object Additional data for the description of the descriptor.</param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // The port range starts at 1, so zero is outside it; the upper bound 65535 is the
            // largest 16-bit unsigned value.
            m_MinValue = 1;
            m_MaxValue = 65535;

            // The bounds above must be set before this call so the base runs with them already
            // assigned.
            base.Initialize(AType, value, data);
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
    }
}
