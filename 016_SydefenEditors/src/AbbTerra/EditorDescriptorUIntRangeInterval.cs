namespace Sydefen.Editors.AbbTerra
{
    using System;
    using Sydefen.Definitions;

    /// <summary>
    /// EditorDescriptor zum bearbeiten eine UInt im Bereich [0..3600].
    /// </summary>
    public class EditorDescriptorUIntRangeInterval : EditorDescriptorIntRange
    {
        /// <summary>
        /// Initialize the editor descriptor udring the run time.
        /// </summary>
        /// <param name="AType">Type Value Type to deducate from the descriptor.</param>
        /// <param name="value">Object The initial value of the descriptor.</param>
        /// <param name="data">Object Additional data for the description of the descriptor.</param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // The bounds are assigned before the base call so they are already in place while
            // base.Initialize runs; the range is 0 to 3600 inclusive.
            m_MinValue = 0;
            m_MaxValue = 3600;

            // Calling the base last keeps the bounds above from being set after initialization has
            // finished.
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
