/*
 * Three integer-range editor descriptors that differ only in their bounds: 200 to 10000 for the
 * timeout, 0 to 5 for retries and 10 to 3600 for the delay. Each one sets its bounds, runs the
 * base initialization, then hooks the editor's EditValueChanged so that each edit is posted at
 * once through EditorContainer.PostEditor. Errors during that post are traced as warnings and not
 * rethrown. Dispose removes the handler before the base class cleans up.
 */
using System;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Editor;
using Sydefen.UI;
using System.ComponentModel;
using Sydefen.ComponentBase;
using Sydefen.Editors;
using Sydefen.Editors.Widgets;


namespace Sydefen.Editors.SnmpManager
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // The bounds are set before base.Initialize, so they are already in place while the
            // base runs.
            m_MinValue = 200;
            m_MaxValue = 10000;
            
            base.Initialize(AType, value, data);            

            // Editor is used here without a null check, so the handler is attached only after
            // base.Initialize has run.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            // The exception is caught so that a failed post is only traced as a warning and does
            // not leave the value-changed event handler.
            try
            {
                if ( EditorContainer!=null)                
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }        

        public override void Dispose()
        {
            // Unhooking here stops a disposed descriptor from still posting edits; the null check
            // covers a descriptor whose editor was never set.
            if (Editor!=null)
            {
                Editor.EditValueChanged -= EditValueChanged;
                
            }
            base.Dispose();
        }
    }

    public class EditorDescriptorUIntRangeRetries : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // Zero is allowed here, which means no retries.
            m_MinValue = 0;
            m_MaxValue = 5;
            
            base.Initialize(AType, value, data);            

            // The handler is attached after base.Initialize, the same order as in the timeout
            // descriptor.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void EditValueChanged(object sender, EventArgs e)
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

        public override void Dispose()
        {
            if (Editor!=null)
            {
                Editor.EditValueChanged -= EditValueChanged;
                
            }
            base.Dispose();
        }

    }

    public class EditorDescriptorUIntRangeDelay : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // Bounds for the delay descriptor.
            m_MinValue = 10;
            m_MaxValue = 3600;
            
            base.Initialize(AType, value, data);            

            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // When there is no container, the edit is not posted.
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

        public override void Dispose()
        {
            if (Editor!=null)
            {
                // The handler is removed before base.Dispose runs, the same order as in the other
                // two descriptors.
                Editor.EditValueChanged -= EditValueChanged;
                
            }
            base.Dispose();
        }

    }

}
