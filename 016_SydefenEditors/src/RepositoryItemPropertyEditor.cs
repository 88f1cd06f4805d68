using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;

using Sydefen.Definitions;
using Sydefen.Resources;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors
{
    /// <summary>
    /// Diese Klasse repräsentiert einen Editor für eine Eigenschaft,
    /// die referenz typisiert ist. 
    /// Diese Klasse stellt dazu eine Repository-Klasse zur Verfügung
    /// </summary>
    public partial class RepositoryItemPropertyEditor : RepositoryItemPopupContainerEdit, System.Windows.Forms.Design.IWindowsFormsEditorService, IServiceProvider
    {
        #region global private data

        /// <summary>
        /// gibt den aktuellen Typen an
        /// </summary>
        private Type _Type = null;

        /// <summary>
        /// verweist auf den benötigten Designer
        /// </summary>
        private System.Drawing.Design.UITypeEditor  _Designer = null;

        /// <summary>
        /// Combo is kept when the designer reports edit style None.
        /// </summary>
        private DevExpress.XtraEditors.Controls.ButtonPredefines _Button = ButtonPredefines.Combo;
        private DropDownForm PopupForm;

        public DevExpress.XtraEditors.BaseEdit editor;

        /// <summary>
        /// damit kann Rückgabe abgefragt weden. Aktuell werden
        ///- OK
        ///- Cancel
        /// unterschieden.
        /// </summary>
        private System.Windows.Forms.DialogResult _DialogResult = System.Windows.Forms.DialogResult.Cancel;

        #endregion

        /// <summary>
        /// Returns itself for every service type, so the designer always gets this object as its
        /// editor service.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return this;
        }
		public void CloseDropDown()
		{
		    // Callable only while a dropdown is shown; PopupForm is null otherwise.
		    PopupForm.FinishDropDown();
		}
		public void DropDownControl(Control PopupControl)
		{
		    // Places the dropdown directly below the active grid editor, in screen coordinates.
		    Point screenPoint = editor.PointToScreen(new Point(0, editor.Height));
		    PopupForm = new DropDownForm(PopupControl, screenPoint);
		    PopupForm.ShowDropDown();
		}

		public DialogResult ShowDialog(Form bla)
		{
		    DialogResult Result = bla.ShowDialog();
		    _DialogResult = Result;
		    return Result;
		}
        /// <summary>
        /// der Handler für den closeupHandler
        /// </summary>
        /// <param name="ASender">ist der Editor</param>
        /// <param name="e">Eindandsparameter</param>
        public void CloseupHandler(Object ASender, CloseUpEventArgs e)
        {
            if (PopupForm != null)
                PopupForm.FinishDropDown();
        }

        /// <summary>
        /// der query closeup Handler
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        public void QueryCloseupHandler(Object Sender, CancelEventArgs e)
        {
            PopupForm.FinishDropDown();
        }

        /// <summary>
        /// InvokeEditor von außerhalb z.b. AfterSelect im Explorer
        /// </summary>
        public object InvokeEditorFromPageDesigner(Object value)
        {
            // Always returns null; the result reaches the caller only through SetEditValue, when
            // the dialog result is OK.
            object bla = _Designer.EditValue(this, value);
            
            // übernehmen
            if ((bla != null) && (_DialogResult == System.Windows.Forms.DialogResult.OK))
                SetEditValue(bla);

            return null;
        }

        public void ShowPopup()
        {
            try
            {
                // The type's editor runs modally and returns only after its dropdown or dialog has
                // closed.
                object returnobject = _Designer.EditValue(this, editor.EditValue);
                // The canceled check applies only when a dropdown form was shown; modal editors
                // skip it.
                if (PopupForm == null || !PopupForm.Canceled)
                if (returnobject != null)
                {
                    // With an active cell editor the value goes into it; otherwise it is written
                    // straight to the focused grid cell.
                    if (((VGridControlBase)(editor.Parent as VGridControl)).ActiveEditor != null)
                    {
                        editor.EditValue = returnobject;
                    }
                    else
                        ((VGridControlBase)(editor.Parent as VGridControl)).SetCellValue(
                            ((VGridControlBase)(editor.Parent as VGridControl)).FocusedRow,
                            ((VGridControlBase)(editor.Parent as VGridControl)).FocusedRecord, returnobject);
                }
            }
            finally
            {
                // Cleared even after an exception so the next popup request opens a fresh editor.
                PopupForm = null;
            }
        }

        /// <summary>
        /// der Handler für den Popup
        /// </summary>
        /// <param name="ASender">ist der Editor</param>
        /// <param name="e">Eindandsparameter</param>
        public void QueryPopupHandler(Object ASender, CancelEventArgs e)
        {
            // A second request while a dropdown is open closes it and cancels the built-in popup.
            if (PopupForm != null)
            {
                PopupForm.FinishDropDown();
                e.Cancel = true;
                return;
            }

            editor = (BaseEdit)ASender;
            // Deferred with BeginInvoke so the designer opens after the grid has finished its
            // popup handling.
            editor.BeginInvoke(new MethodInvoker(ShowPopup));
		}

        /// <summary>
        /// Der Handler für den Button
        /// </summary>
        /// <param name="ASender">ist der Editor</param>
        /// <param name="e">Eindandsparameter</param>
        public void ButtonClickHandler(Object ASender, ButtonPressedEventArgs e)
        {
        }

        /// <summary>
        /// wird verwendet um mit der Eingeschaft zu arbeiten, die damit geöffnet wird
        /// </summary>
        /// <param name="AType">der zu editierende Typ</param>
        public void SetType(System.Type AType)
        {
            _Type = AType;

            // erfrage den Editor
            EditorAttribute attr = Attribute.GetCustomAttribute(_Type, typeof(System.ComponentModel.EditorAttribute)) as EditorAttribute;
            // Requires an EditorAttribute on the type; without one, attr is null and this line
            // throws NullReferenceException.
            Type tp = Type.GetType(attr.EditorTypeName);

            // The resolved type must be a UITypeEditor with a parameterless constructor, or
            // creation or the cast throws.
            _Designer = (System.Drawing.Design.UITypeEditor)Activator.CreateInstance(tp);

            // erfrage den Editor
            System.Drawing.Design.UITypeEditorEditStyle editStyle = _Designer.GetEditStyle();

            // verhalte dich dem EditorStyle entsprechend
            switch (editStyle)
            {
                case System.Drawing.Design.UITypeEditorEditStyle.None:
                    break;

                // Modal editors get an ellipsis button and dropdown editors a combo arrow.
                case System.Drawing.Design.UITypeEditorEditStyle.Modal:
                    _Button = ButtonPredefines.Ellipsis;
                    break;

                case System.Drawing.Design.UITypeEditorEditStyle.DropDown:
                    _Button = ButtonPredefines.Combo;
                    break;
            }

            this.Buttons.Clear();

            this.Buttons.Add(new EditorButton(_Button));

            // Handlers are added on every call, so calling SetType twice on one item attaches each
            // handler twice.
            this.ButtonClick += new ButtonPressedEventHandler(this.ButtonClickHandler);
            this.QueryPopUp += new CancelEventHandler(this.QueryPopupHandler);
            this.CloseUp += new CloseUpEventHandler(this.CloseupHandler);
        }

        #region constructor/destructor
        /// <summary>
        /// konstruktor
        /// </summary>
        public RepositoryItemPropertyEditor(System.Type AType)
        {
            SetType(AType);
        }
        #endregion
    }
}
