/*
 * Combines a masked hh:mm:ss TimeEdit with a small popup button placed just to its right. The
 * popup content comes from a TouchEditorButtonForm's popupContainerControl2. The constructor
 * creates a first form. Every QueryPopUp replaces it with a new form and disposes the old one
 * after the popup has been re-pointed. Edits in the local TimeEdit are copied into the current
 * form's own timeEdit1, and Dispose releases whichever form is current.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;

namespace TimeEditTouchControl
{
	/// <summary>
	/// Summary description for TouchNumber.
	/// </summary>
	public class TouchNumber : XtraUserControl
	{
        
		/// <summary>
		/// Public, so other code can read or set the time value directly.
		/// </summary>
		public DevExpress.XtraEditors.TimeEdit timeEdit1;
        private DevExpress.XtraEditors.PopupContainerEdit popupContainerEdit1;

        /// <summary>
        /// Holds the current popup form; it is replaced on each popup and disposed together with
        /// this control.
        /// </summary>
        TouchEditorButtonForm tebf;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TouchNumber()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // calc location of button next to timeedit
            Point p = new Point(timeEdit1.Location.X + timeEdit1.Width,
                timeEdit1.Location.Y);
            // Replaces the designer position (64, 0) with the TimeEdit's right edge: 0 + 65 = 65.
            popupContainerEdit1.Location = p;
            // adapt height
            popupContainerEdit1.Height = timeEdit1.Height-1;

            // create TouchButtonforms
            tebf = new TouchEditorButtonForm(this);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (tebf != null)
				{
					tebf.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.timeEdit1 = new DevExpress.XtraEditors.TimeEdit();
            this.popupContainerEdit1 = new DevExpress.XtraEditors.PopupContainerEdit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // timeEdit1
            // 
            this.timeEdit1.EditValue = new System.DateTime(2006, 2, 23, 0, 0, 0, 0);
            this.timeEdit1.Location = new System.Drawing.Point(0, 0);
            this.timeEdit1.Name = "timeEdit1";
            this.timeEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.timeEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.timeEdit1.Properties.Mask.EditMask = "00:00:00";
            this.timeEdit1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Simple;
            this.timeEdit1.Properties.Mask.PlaceHolder = '0';
            this.timeEdit1.Size = new System.Drawing.Size(65, 20);
            this.timeEdit1.TabIndex = 23;
            this.timeEdit1.EditValueChanged += new System.EventHandler(this.timeEdit1_EditValueChanged);
            // 
            // popupContainerEdit1
            // 
            this.popupContainerEdit1.EditValue = "popupContainerEdit1";
            this.popupContainerEdit1.Location = new System.Drawing.Point(64, 0);
            this.popupContainerEdit1.Name = "popupContainerEdit1";
            this.popupContainerEdit1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.popupContainerEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", 15, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, false)});
            this.popupContainerEdit1.Size = new System.Drawing.Size(24, 20);
            this.popupContainerEdit1.TabIndex = 25;
            this.popupContainerEdit1.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.popupContainerEdit1_QueryPopUp);
            // 
            // TouchNumber
            // 
            this.Controls.Add(this.popupContainerEdit1);
            this.Controls.Add(this.timeEdit1);
            this.Name = "TouchNumber";
            this.Size = new System.Drawing.Size(96, 24);
            ((System.ComponentModel.ISupportInitialize)(this.timeEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerEdit1.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


        private void popupContainerEdit1_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The old form is kept until PopupControl points at the new form's container, and only
            // then disposed.
            TouchEditorButtonForm oldForm = tebf;
            tebf = new TouchEditorButtonForm(this);
            tebf.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle; // weil sonst das popup-Fenster kaum zu sehen ist
            popupContainerEdit1.Properties.PopupSizeable = false;
            popupContainerEdit1.Properties.ShowPopupCloseButton = false;
            popupContainerEdit1.Properties.PopupControl = tebf.popupContainerControl2;
            if (oldForm != null)
            {
                oldForm.Dispose();
            }
        }

        /// <summary>
        /// ResizeControl
        /// </summary>
        /// <param name="SizeFactor">int; max size of this control (trough button width)</param>
        public void ResizeControl(int SizeFactor)
        {
            // For SizeFactor 30, the button is 30 px wide, the edit 40 px, and the control 40 + 65
            // = 105 px.
            popupContainerEdit1.Properties.Buttons[0].Width = SizeFactor;
            popupContainerEdit1.Width = SizeFactor + 10;
            this.Width = popupContainerEdit1.Width + timeEdit1.Width;
        }

        private void timeEdit1_EditValueChanged(object sender, EventArgs e)
        {
            // Writes to whichever form tebf holds at the moment of the change.
            tebf.timeEdit1.EditValue = timeEdit1.EditValue;
        }

    }
}
