/*
 * Edits whole numbers with a vertical spin editor and turns decimal or text values back into an
 * int. ConvertValue maps decimal and string to Int32 and passes any other value through unchanged.
 * EditValueChanged posts to the container only while ImmediateChange is true, and Initialize sets
 * it to false; Dispose unhooks that handler.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
    public class EditorDescriptorInt: EditorDescriptor
    {
        //----------------------------------------------------------------------

        protected override object ConvertValue(object value)
        {
            // decimal.ToInt32 truncates toward zero, so 3.9m becomes 3, and it throws
            // OverflowException outside the Int32 range.
            if (value is decimal)
                value = decimal.ToInt32((decimal)value);
            // Int32.Parse throws FormatException for text such as "abc" and OverflowException for
            // numbers outside Int32; neither is caught here.
            if (value is string)
                value = System.Int32.Parse((string)value);
            return value;
        }

        //----------------------------------------------------------------------

        protected override void Initialize(System.Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            this.ImmediateChange = false;
            // IsFloatValue = false restricts the spin edit to integer values.
            this.Editor = new RepositoryItemSpinEdit() { IsFloatValue = false, SpinStyle = SpinStyles.Vertical };
            this.Editor.EditValueChanged += new System.EventHandler(this.EditValueChanged);
        }

        //----------------------------------------------------------------------

        private void EditValueChanged(object sender, System.EventArgs e)
        {
              try
              {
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
          if (Editor != null)
            this.Editor.EditValueChanged -= new System.EventHandler(this.EditValueChanged);
          base.Dispose();
        }

        //----------------------------------------------------------------------

    }

    /*------------------------------------------------------------------------*/

}
