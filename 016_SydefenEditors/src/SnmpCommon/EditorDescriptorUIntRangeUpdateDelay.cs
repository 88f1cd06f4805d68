/*
 * Limits an integer range editor to 10 through 3600 and posts each edit value change straight to
 * the editor container, so changes commit while the user edits.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.Editors.SnmpCommon
{
    /// <summary>   Nur ein spezialisierter EditorDescriptorIntRange wegen eines EditValueChanged Events. </summary>
    public class EditorDescriptorUIntRangeUpdateDelay : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 10;
            m_MaxValue = 3600;
            base.Initialize(AType, value, data);
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void EditValueChanged(object sender, EventArgs e) //Change Event des 'Int' Editors
        {
            try
            {
                if(EditorContainer!=null)
                    EditorContainer.PostEditor();
            }
            catch (Exception ex)
            {
                // Posting failures are only traced as warnings, so the change handler never
                // throws.
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (Editor != null)
            {
                // A new delegate for the same instance method matches the one added in Initialize,
                // so this removes it.
                Editor.EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
