/*
 * Edits a SequenceCommandSimpleList in a property grid by hosting SequenceEditorControl in a
 * drop-down. GetEditStyle advertises the drop-down style, and EditValue shows the control through
 * the editor service and returns its list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using Sydefen.Definitions;

namespace Sydefen.Editors.Sequence
{
    public class SequenceEditor : UITypeEditor
    {
        public SequenceEditor()
        {
        }
        /// <summary>
        /// Editiert das Element 
        /// </summary>
        /// <param name="context">Typcontext des Grids</param>
        /// <param name="provider">WindowsFormsEditorService</param>
        /// <param name="value">SequenceCommandSimpleList</param>
        /// <returns>Die geänderte SequenceCommandSimpleList</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Any other type, including null, is returned unchanged and nothing is shown.
            if (!(value is SequenceCommandSimpleList))
                return value;

            IWindowsFormsEditorService edSvc =
                        (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // Without the editor service, the value is returned as given.
            if (edSvc != null)
            {
                SequenceEditorControl TagSelectorControl = new SequenceEditorControl();
                TagSelectorControl.CommandList = (SequenceCommandSimpleList)value;
                // Dialog anzeigen
                edSvc.DropDownControl(TagSelectorControl);

                // DropDownControl returns once the drop-down closes, and the list the control then
                // holds is returned, with no separate cancel path.
                return TagSelectorControl.CommandList;
            }

            return value;
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
    }
}
