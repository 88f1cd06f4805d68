namespace Sydefen.Editors.AbbTerra
{
    using System;
    using Sydefen.Definitions;

    /// <summary>
    /// EditorDescriptor zum bearbeiten eine UInt im Bereich [0..2].
    /// </summary>
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        /// <summary>
        /// Initialize the editor descriptor udring the run time.
        /// </summary>
        /// <param name="AType">Type Value Type to deducate from the descriptor.</param>
        /// <param name="value">Object The initial value of the descriptor.</param>
        /// <param name="data">Object Additional data for the description of the descriptor.</param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // This range allows only 0, 1 and 2. Both bounds are set before the base call so it
            // runs with them assigned.
            m_MinValue = 0;
            m_MaxValue = 2;

            // Keep this call after the bounds; moving it up would run the base before they are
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
