/*
 * Edits integers held to a [min, max] range, with subclasses fixing the bounds for particular
 * settings. The range lives in two protected fields: ConvertValue uses them to clamp values, and
 * Initialize copies them into the spin editor, so a subclass must assign them before it calls base
 * Initialize. The base class commits the value when the editor loses focus. The COM-port variant
 * also hooks value changes, but it posts them only while ImmediateChange is true.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    public class EditorDescriptorIntRange : EditorDescriptor
    {
        /// <summary>
        /// The defaults span the whole Int32 range, so the base class on its own clamps nothing.
        /// </summary>
        protected int m_MinValue = System.Int32.MinValue;
        protected int m_MaxValue = System.Int32.MaxValue;

        //----------------------------------------------------------------------

        public int MinValue
        { get { return m_MinValue; } }

        //----------------------------------------------------------------------

        public int MaxValue
        { get { return m_MaxValue; } }

        //----------------------------------------------------------------------

        protected override object ConvertValue(object value)
        {
            // A missing value becomes the lower bound, for example 1 for the COM-port and
            // greater-than-zero variants.
            if (value == null)
                value = m_MinValue;
            // Decimals are truncated toward zero and text is parsed; both throw outside Int32, and
            // the result is then clamped below.
            if (value is decimal)
                value = decimal.ToInt32((decimal)value);
            if (value is string)
                value = System.Int32.Parse((string)value);
            if (value is int)
            {
                // Out-of-range ints snap to the nearest bound, so with 0..255 the value 300
                // becomes 255 and -5 becomes 0. Values of any other type are returned as they are.
                if ((int)value > m_MaxValue)
                    value = m_MaxValue;
                else
                    if ((int)value < m_MinValue)
                    value = m_MinValue;
            }
            return value;
        }

        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            this.ImmediateChange = false;
            // The bounds are copied into the spin editor only here, which is why subclasses set
            // the fields before calling this.
            this.Editor = new RepositoryItemSpinEdit() { IsFloatValue = false, SpinStyle = SpinStyles.Vertical };
            ((RepositoryItemSpinEdit)this.Editor).MinValue = m_MinValue;
            ((RepositoryItemSpinEdit)this.Editor).MaxValue = m_MaxValue;
            // Posting on Leave commits the value once focus moves away rather than on every spin
            // step.
            this.Editor.Leave += this.Editor_Leave;
        }

        //----------------------------------------------------------------------

        private void Editor_Leave(object sender, System.EventArgs e)
        {
            try
            {
                // Without a container there is nowhere to post; exceptions from posting are logged
                // as warnings and not rethrown.
                if (this.EditorContainer != null)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        //----------------------------------------------------------------------

        public override void Dispose()
        {
            if (Editor != null)
                this.Editor.Leave -= this.Editor_Leave;
            base.Dispose();
        }
    }

    /*------------------------------------------------------------------------*/

    public class EditorDescriptorIntRangeComPort : EditorDescriptorIntRange
    {

        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            // Bounds of 1 to 8 are set first because base.Initialize copies them into the spin
            // editor it creates.
            this.ImmediateChange = false;
            this.m_MinValue = 1;
            this.m_MaxValue = 8;
            base.Initialize(AType, value, data);
            // This subscribes after base.Initialize because Editor is created there; it adds to
            // the Leave handler the base class has already attached.
            this.Editor.EditValueChanged += new System.EventHandler(this.EditValueChanged);
        }

        //----------------------------------------------------------------------

        private void EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Base Initialize leaves ImmediateChange false, so this posts only once
                // ImmediateChange has been set to true.
                if (this.EditorContainer != null)
                if (this.ImmediateChange)
                        this.EditorContainer.PostEditor();
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        //----------------------------------------------------------------------

        public override void Dispose()
        {
            // Removes this class's handler; base.Dispose then removes the Leave handler.
            if (Editor != null)
                this.Editor.EditValueChanged -= new System.EventHandler(this.EditValueChanged);

            base.Dispose();
        }

        //----------------------------------------------------------------------

    }

    /*------------------------------------------------------------------------*/

    public class EditorDescriptorIntRangeIgs : EditorDescriptorIntRange
    {
        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            this.ImmediateChange = false;
            // Limits the value to 0 to 255, the range of one byte.
            this.m_MinValue = 0;
            this.m_MaxValue = 255;
            base.Initialize(AType, value, data);
        }
    }

    /*------------------------------------------------------------------------*/


    public class EditorDescriptorIntRangeIpPort : EditorDescriptorIntRange
    {
        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            // 0 to 65535 is the range of a 16-bit unsigned number, the size of a TCP or UDP port.
            this.m_MinValue = 0;
            this.m_MaxValue = 65535;
            base.Initialize(AType, value, data);
        }

        //----------------------------------------------------------------------

    }

    /*------------------------------------------------------------------------*/

    public class EditorDescriptorIntRangeGtZero : EditorDescriptorIntRange
    {

        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            // Only the lower bound changes here, so values below 1, and null, become 1.
            this.m_MinValue = 1;
            this.m_MaxValue = System.Int32.MaxValue;
            base.Initialize(AType, value, data);
        }

        //----------------------------------------------------------------------

    }

    /*------------------------------------------------------------------------*/

}
